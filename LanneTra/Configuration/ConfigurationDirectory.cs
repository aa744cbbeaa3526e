/*
 * Pairs an optional DirectoryInfo with IConfigurationDirectory; the shared Undefined instance
 * holds null, so callers must expect a null DirectoryInfo.
 */
using System.IO;

namespace LanneTra.Configuration
{
    internal class ConfigurationDirectory : IConfigurationDirectory
    {
        public static readonly ConfigurationDirectory Undefined = new ConfigurationDirectory(null);

        private readonly DirectoryInfo directoryInfo;

        public ConfigurationDirectory(DirectoryInfo directoryInfo)
        {
            this.directoryInfo = directoryInfo;
        }

        public DirectoryInfo DirectoryInfo => directoryInfo;
    }
}
