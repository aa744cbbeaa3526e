/*
 * Presents a configuration file entry by joining two parts. The origin's key supplies the name,
 * the scopes and the attribute lists. The definition item handles the message, the variable list,
 * the usability flag and the file reads. A caller that has only a key gets an entry whose item is
 * a ConfigurationFileUndefinedValue, so CanUse is false and every read method throws
 * NotSupportedException. Such callers should test CanUse before reading. The second constructor
 * takes an origin and item that are already resolved, and neither can be replaced after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace LanneTra.Configuration
{
    [DebuggerDisplay("{Name}")]
    internal sealed class ConfigurationFile : IConfigurationFile
    {
        /// <summary>
        /// Never null after either constructor; every key-derived property reads through
        /// origin.FileKey.
        /// </summary>
        private readonly ConfigurationFileOrigin origin;

        private readonly IConfigurationFileDefinition item;

        public ConfigurationFile(IConfigurationFileKey fileKey)
        {
            if (fileKey is null)
            {
                throw new ArgumentNullException(nameof(fileKey));
            }

            this.origin = new ConfigurationFileOrigin(fileKey);
            // Stands in for a missing definition: it reports the fixed text as AssociatedMessage,
            // returns no variables and refuses every read.
            this.item = new ConfigurationFileUndefinedValue(fileKey, "параметр с данным ключом не определен");
        }

        public ConfigurationFile(ConfigurationFileOrigin origin, IConfigurationFileDefinition item)
        {
            this.origin = origin ?? throw new ArgumentNullException("origin");
            this.item = item ?? throw new ArgumentNullException("item");
        }

        public string Name
        {
            get
            {
                return this.origin.FileKey.Name;
            }
        }

        public ApplicationScope Application
        {
            get
            {
                return this.origin.FileKey.Application;
            }
        }

        public ExtensionScope Extension
        {
            get
            {
                return this.origin.FileKey.Extension;
            }
        }

        public BlockScope Block
        {
            get
            {
                return this.origin.FileKey.Block;
            }
        }

        public IReadOnlyList<IConfigurationAttribute> Attributes
        {
            get
            {
                return this.origin.FileKey.Attributes;
            }
        }

        public IReadOnlyList<IConfigurationAttribute> Metadatas
        {
            get
            {
                return this.origin.FileKey.Metadatas;
            }
        }

        public IReadOnlyList<IConfigurationAttribute> Dimensions
        {
            get
            {
                return this.origin.FileKey.Dimensions;
            }
        }

        public string OriginMessage
        {
            get
            {
                // Taken from the origin's file item rather than from item, so it is null whenever
                // the origin carries no FileItem.
                return this.origin?.FileItem?.OriginMessage;
            }
        }

        public string AssociatedMessage
        {
            get
            {
                return this.item.AssociatedMessage;
            }
        }

        public IReadOnlyList<IConfigurationFileVariable> Variables
        {
            get
            {
                return this.item.Variables;
            }
        }

        public bool CanUse
        {
            get
            {
                return this.item.CanUse;
            }
        }

        /// <summary>
        /// Pure delegation; for an entry built from a key alone, these three reads throw
        /// NotSupportedException from the placeholder item.
        /// </summary>
        public ConfigurationValue<string> GetFile(IConfigurationDirectory directory)
        {
            return this.item.GetFile(directory);
        }
        public ConfigurationValue<TValue> GetValue<TValue>(Func<Stream, TValue> convertor, IConfigurationDirectory directory)
        {
            return this.item.GetValue(convertor, directory);
        }

        public ConfigurationValue<TValue> GetValue<TValue>(Func<Stream, TValue> convertor)
        {
            return this.item.GetValue(convertor);
        }
    }
}
