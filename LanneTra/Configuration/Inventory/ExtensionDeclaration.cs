/*
 * Reads an extension declaration XML file through the same RootDeclaration hooks. It has no
 * configuration-element or extra reading of its own. It requires an extension element, which
 * SettingsReaderUtility2 parses as Extension settings.
 */
using System.Xml.Linq;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ExtensionDeclaration : RootDeclaration
    {
        public ExtensionDeclarationSettings ExtensionDeclarationSettings => RootSettings as ExtensionDeclarationSettings;

        public ExtensionDeclaration(string filePath, AlertAggregator alertAggregator) 
            : base(filePath, alertAggregator)
        {
        }

        /// <summary>
        /// Nothing is read from the configuration element, so this step always succeeds.
        /// </summary>
        protected override bool TryReadConfigurationElementSpecial(XElement configurationElement, ISharedConfigLogContext log)
        {
            return true;
        }

        protected override bool TryReadSpecial(XElement root, ISharedConfigLogContext log)
        {
            return true;
        }

        protected override bool TryReadRootSettingsElement(XElement documentRootElement, ISharedConfigLogContext log, out XElement rootSettingsElement)
        {
            // A missing extension element is logged and raised as a critical alert, and reading
            // fails.
            rootSettingsElement = documentRootElement.Element("extension");
            if (rootSettingsElement == null)
            {
                var message = "Не найден элемент extension.";

                log.Error(message);

                AlertAggregator.Critical(message);

                return false;
            }

            return true;
        }

        protected override bool TryReadRootSettings(XElement rootSettingsElement, ISharedConfigLogContext log)
        {
            var readerUtil = new SettingsReaderUtility2(FilePath, rootSettingsElement, SettingKind.Extension, AlertAggregator, log);

            if (readerUtil.TryRead())
            {
                // Set only on success; ExtensionDeclarationSettings is null otherwise or if the
                // parsed setting is another type.
                RootSettings = readerUtil.Setting;

                return true;
            }

            return false;
        }
    }
}
