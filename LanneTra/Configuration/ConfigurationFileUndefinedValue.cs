/*
 * Serves as the empty definition and file for a key that has no defined file. Identity properties
 * are read from the stored key, while the content members report that nothing is there. CanUse is
 * always false, Variables is an empty array and DefinitionAttributes is
 * ConfigurationFileAttributes.Empty. Every read method throws NotSupportedException, so callers
 * must check CanUse before reading. Being a readonly struct, it carries only the key and two
 * message strings.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LanneTra.Configuration
{
    internal readonly struct ConfigurationFileUndefinedValue : IConfigurationFileDefinition, IConfigurationFile
    {
        /// <summary>
        /// Not null-checked here; ConfigurationFile rejects a null key before building this value.
        /// </summary>
        private readonly IConfigurationFileKey fileKey;
        private readonly string originMessage;
        private readonly string associatedMessage;
        public ConfigurationFileUndefinedValue(IConfigurationFileKey fileKey, string associatedMessage, string originMessage = null)
        {
            this.fileKey = fileKey;
            // Both messages are turned into empty strings when null, so OriginMessage and
            // AssociatedMessage never return null; for example, omitting originMessage yields an
            // empty string.
            this.originMessage = originMessage ?? string.Empty;
            this.associatedMessage = associatedMessage ?? string.Empty;
        }

        public string Name
        {
            get
            {
                return this.fileKey.Name;
            }
        }

        /// <summary>
        /// Exposes the same file key under the name that the definition interface uses.
        /// </summary>
        public IConfigurationFileKey VariableKey
        {
            get
            {
                return this.fileKey;
            }
        }

        public ApplicationScope Application
        {
            get
            {
                return this.fileKey.Application;
            }
        }

        public ExtensionScope Extension
        {
            get
            {
                return this.fileKey.Extension;
            }
        }

        public BlockScope Block
        {
            get
            {
                return this.fileKey.Block;
            }
        }

        public IReadOnlyList<IConfigurationAttribute> Attributes
        {
            get
            {
                return this.fileKey.Attributes;
            }
        }

        public IReadOnlyList<IConfigurationAttribute> Metadatas
        {
            get
            {
                return this.fileKey.Metadatas;
            }
        }

        public IReadOnlyList<IConfigurationAttribute> Dimensions
        {
            get
            {
                return this.fileKey.Dimensions;
            }
        }
        public string AssociatedMessage
        {
            get
            {
                return this.associatedMessage;
            }
        }

        public string OriginMessage
        {
            get
            {
                return this.originMessage;
            }
        }

        public IReadOnlyList<IConfigurationFileVariable> Variables
        {
            get
            {
                // Array.Empty returns a shared cached instance, so no array is allocated per call.
                return Array.Empty<IConfigurationFileVariable>();
            }
        }

        public bool CanUse
        {
            get
            {
                // Fixed at false: this value never holds content, which is how ConfigurationFile
                // callers can tell that a definition is missing.
                return false;
            }
        }

        public Exception AssociatedException
        {
            get
            {
                return null;
            }
        }

        public ConfigurationFileAttributes DefinitionAttributes
        {
            get
            {
                return ConfigurationFileAttributes.Empty;
            }
        }

        /// <summary>
        /// All three reads throw without condition, because there is nothing behind this value to
        /// read.
        /// </summary>
        public ConfigurationValue<string> GetFile(IConfigurationDirectory directory)
        {
            throw new NotSupportedException();
        }

        public ConfigurationValue<TValue> GetValue<TValue>(Func<Stream, TValue> convertor, IConfigurationDirectory directory)
        {
            throw new NotSupportedException();
        }

        public ConfigurationValue<TValue> GetValue<TValue>(Func<Stream, TValue> convertor)
        {
            throw new NotSupportedException();
        }
    }
}
