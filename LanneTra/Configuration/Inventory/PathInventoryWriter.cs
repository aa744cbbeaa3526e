/*
 * Entry points that create the application or extension inventory writer for a path inventory. The
 * application variant and one extension variant return wrapper objects, through which the caller
 * prepares, inspects, identifies and writes the inventory in its own order. The other extension
 * variant writes the files straight into the extension's StorePath. Wrapper getters read the
 * writer's prepared documents, so Prepare or Write must succeed first.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration.Inventory
{
    internal static class PathInventoryWriter
    {
        /// <summary>
        /// Name exposed to callers; the file name actually used when writing comes from the
        /// writer's GetInventoryFileName.
        /// </summary>
        public static string ApplicationInventoryFileName => "application.inv.xml";
        public static string VariablesDefsXmlFileName => InventoryWriter.VariablesDefsXmlFileName;
        
        public static ApplicationInventoryWriteResult WriteApplicationInventory(
            ApplicationPathInventory applicationPathInventory, 
            AlertAggregator alertAggregator,
            ISharedConfigLogContext parentLogContext,
            string algorithmsVersion)
        {
            var inventoryWriter = new ApplicationInventoryWriter(applicationPathInventory, alertAggregator, parentLogContext, algorithmsVersion);
            return new ApplicationInventoryWriteResult(inventoryWriter);
        }

        /// <summary>
        /// Writes both files at once, building the documents on the way, and returns false on any
        /// failure after the writer has logged it.
        /// </summary>
        public static bool WriteExtensionInventory(
            ExtensionPathInventory extensionPathInventory,
            AlertAggregator alertAggregator,
            ISharedConfigLogContext parentLogContext)
        {
            var inventoryWriter = new ExtensionInventoryWriter(extensionPathInventory, alertAggregator, parentLogContext);
            return inventoryWriter.WriteInventoryFiles(extensionPathInventory.ExtensionDeclaration.StorePath);
        }

        public static ExtensionInventoryWriteResult WriteExtensionInventoryXXX(
            ExtensionPathInventory extensionPathInventory,
            AlertAggregator alertAggregator,
            ISharedConfigLogContext parentLogContext)
        {
            var inventoryWriter = new ExtensionInventoryWriter(extensionPathInventory, alertAggregator, parentLogContext);
            return new ExtensionInventoryWriteResult(inventoryWriter);
        }

        /// <summary>
        /// Wraps one ApplicationInventoryWriter; every member delegates to it, so all calls share
        /// its prepared documents.
        /// </summary>
        public class ApplicationInventoryWriteResult
        {
            private readonly ApplicationInventoryWriter inventoryWriter;

            internal ApplicationInventoryWriteResult(ApplicationInventoryWriter inventoryWriter)
            {
                this.inventoryWriter = inventoryWriter;
            }

            public bool Prepare()
            {
                return this.inventoryWriter.PrepareInventory();
            }

            public XmlDocument GetInventoryXmlDocument()
            {
                return this.inventoryWriter.ApplicationInventoryXmlDocument;
            }

            /// <summary>
            /// Converts the prepared XmlDocument through an XmlNodeReader. MoveToContent skips
            /// ahead to the root element before XDocument.Load reads it, so nodes before the root,
            /// such as a declaration or comments, are not copied.
            /// </summary>
            public XDocument GetInventoryXDocument()
            {
                using (var nodeReader = new XmlNodeReader(this.inventoryWriter.ApplicationInventoryXmlDocument))
                {
                    nodeReader.MoveToContent();
                    return XDocument.Load(nodeReader);
                }
            }

            public string GetInventoryHash()
            {
                return this.inventoryWriter.ApplicationInventoryHash;
            }

            public XDocument GetVariablesDefsXDocument()
            {
                using (var nodeReader = new XmlNodeReader(this.inventoryWriter.VariablesDefsXmlDocument))
                {
                    nodeReader.MoveToContent();
                    return XDocument.Load(nodeReader);
                }
            }

            public string GetVariablesDefsHash()
            {
                return this.inventoryWriter.VariablesDefsHash;
            }

            public void SetId(string applicationId)
            {
                this.inventoryWriter.SetId(applicationId);
            }

            /// <summary>
            /// Builds the documents first if Prepare has not run, then writes them; failures are
            /// logged and reported as false.
            /// </summary>
            public bool Write(string targetPath)
            {
                return this.inventoryWriter.WriteInventoryFiles(targetPath);
            }

            public bool Write(string targetPath, out Exception exception)
            {
                return this.inventoryWriter.WriteInventoryFiles(targetPath, out exception);
            }
        }

        /// <summary>
        /// Extension counterpart of the application wrapper; it exposes only the inventory document
        /// and hash, not the variables definitions, although Write still saves both files.
        /// </summary>
        public class ExtensionInventoryWriteResult
        {
            private readonly ExtensionInventoryWriter inventoryWriter;

            internal ExtensionInventoryWriteResult(ExtensionInventoryWriter inventoryWriter)
            {
                this.inventoryWriter = inventoryWriter;
            }

            public bool Prepare()
            {
                return this.inventoryWriter.PrepareInventory();
            }

            public XmlDocument GetInventoryXmlDocument()
            {
                return this.inventoryWriter.ApplicationInventoryXmlDocument;
            }

            /// <summary>
            /// Uses the same node-reader conversion as the application wrapper, starting from the
            /// root element.
            /// </summary>
            public XDocument GetInventoryXDocument()

            {
                using (var nodeReader = new XmlNodeReader(this.inventoryWriter.ApplicationInventoryXmlDocument))
                {
                    nodeReader.MoveToContent();
                    return XDocument.Load(nodeReader);
                }
            }

            public string GetInventoryHash()
            {
                return this.inventoryWriter.ApplicationInventoryHash;
            }

            public bool Write(string targetPath)
            {
                return this.inventoryWriter.WriteInventoryFiles(targetPath);
            }

            public bool Write(string targetPath, out Exception exception)
            {
                return this.inventoryWriter.WriteInventoryFiles(targetPath, out exception);
            }
        }

    }
}
