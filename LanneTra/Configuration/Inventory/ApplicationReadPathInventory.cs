/*
 * Reads application-level data back from a stored inventory XML document. The root settings come
 * from the application element under the document root, and two root attributes supply the
 * inventory algorithm version and the absolute source path.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ApplicationReadPathInventory : ReadPathInventory
    {
        public ApplicationReadPathInventory(string filePath, XDocument inventoryDocument, ISharedConfigLogContext parentLogContext) : base(filePath, inventoryDocument, parentLogContext)
        {
        }

        protected override void ReadSettings()
        {
            var rootSettings = InventoryDocument.Root.XPathSelectElement("./application");
            // When the element is absent or the reader fails, RootSettingsBase is left unassigned
            // and nothing is reported here.
            if (rootSettings == null) return;
            var reader = new SettingsReaderUtility2(FilePath, rootSettings, SettingKind.Application, new AlertAggregator(), Log);
            if (!reader.TryRead(false)) return;
            RootSettingsBase = reader.Setting;
        }

        public SemanticVersion InventoryAlgorithmVersion
        {
            get
            {
                // First throws InvalidOperationException if the attribute is missing. An
                // unparsable value returns whatever TryParse wrote to the out argument.
                var attribute = RootAttributes.First(x => x.Name.Equals("inventoryAlgorithmVersion")).Value;
                SemanticVersion semanticVersion;

                SemanticVersion.TryParse(attribute, out semanticVersion);

                return semanticVersion;
            }
        }

        public string CBuildSourceAbsolutePath
        {
            get
            {
                return RootAttributes.First(x => x.Name.Equals("cBuildSourceAbsolutePath")).Value;
            }
        }

    }
}
