/*
 * Holds a configuration file key, the file item chosen for it and the definitions it came from.
 * The key-only constructor describes a key with no definition, using an undefined-value item that
 * carries a fixed message.
 */
namespace LanneTra.Configuration
{
    using System;
    using System.Collections.Generic;

    internal sealed class ConfigurationFileOrigin
    {
        public readonly IConfigurationFileKey FileKey;
        public readonly IConfigurationFile FileItem;
        private readonly IReadOnlyList<IConfigurationFile> definitions;

        public ConfigurationFileOrigin(IConfigurationFileKey fileKey, IReadOnlyList<IConfigurationFile> definitions, IConfigurationFile fileItem)
        {
            FileKey = fileKey;
            this.definitions = definitions;
            // Only fileItem is null-checked; a null fileKey or definitions list is stored as
            // given.
            FileItem = fileItem ?? throw new ArgumentNullException(nameof(fileItem));
        }

        public ConfigurationFileOrigin(IConfigurationFileKey fileKey)
        {
            FileKey = fileKey;
            // An empty array rather than null, so the definitions field is never null for an
            // undefined key.
            definitions = Array.Empty<IConfigurationFile>();
            FileItem = new ConfigurationFileUndefinedValue(fileKey, "параметр с данным ключом не определен", null);
        }
    }
}
