/*
 * Checks ExportHelper.UpdateConnection, which takes a workbook template from a catalog, rewrites
 * the URL of one named web connection and writes the result to a destination file. TemplateCatalog
 * serves one in-memory xlsx built by Workbook from Connections, and ReadConnections reads
 * xl/connections.xml back from the written file. The second test covers refusals: no connection at
 * all, no web part, and an address the catalog does not hold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using LorreNor.Catalog;
using LorreNor.Navigator;
using Xunit;

namespace Tests.Navigator
{
    public class ExportHelperTests
    {
        private static readonly XNamespace Ss = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

        /// <summary>A catalog holding one workbook template at one address.</summary>
        private sealed class TemplateCatalog : ICatalogService, IItemFactory
        {
            private readonly CatalogAddress address;
            private readonly byte[] template;

            public TemplateCatalog(CatalogAddress address, byte[] template) { this.address = address; this.template = template; }

            public bool TryToSearchItems(Uri uri, out CatalogSearchingResult result) { throw new NotSupportedException(); }

            /// <summary>
            /// Only an address equal to the held one yields this factory; any other gives an empty
            /// result.
            /// </summary>
            public CatalogSearchResult Search(CatalogAddress searched)
                => new CatalogSearchResult(searched.Equals(address) ? new IItemFactory[] { this } : new IItemFactory[0]);

            public CatalogAddress GetAddress() => address;

            public string ItemType => "ExcelTemplate";

            /// <summary>
            /// Each call hands out a new stream over the same bytes, so every read starts from the
            /// beginning.
            /// </summary>
            public bool TryCreate(Type typeToBuild, IServiceProvider environment, CreationParameters parameters, out object instance, out Exception exception)
            {
                instance = new MemoryStream(template);
                exception = null;
                return true;
            }
        }

        private static byte[] Workbook(string connectionsXml)
        {
            var buffer = new MemoryStream();
            // IsStreamOwner false keeps the buffer open when the zip stream is disposed; the
            // archive's central directory is written at that disposal, so ToArray runs after the
            // using block.
            using (var zip = new ZipOutputStream(buffer) { IsStreamOwner = false })
            {
                void Add(string name, string text)
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    var bytes = System.Text.Encoding.UTF8.GetBytes(text);
                    zip.Write(bytes, 0, bytes.Length);
                    zip.CloseEntry();
                }
                Add("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"/>");
                Add("xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"/>");
                Add("xl/connections.xml", connectionsXml);
            }
            return buffer.ToArray();
        }

        /// <summary>
        /// Ids count from 1 while URLs use the zero-based index: ("Clients", "Regions") gives
        /// Clients the URL ending /0 and Regions the one ending /1.
        /// </summary>
        private static string Connections(params string[] names)
            => "<connections xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\">"
               + string.Concat(names.Select((n, i) => "<connection id=\"" + (i + 1) + "\" name=\"" + n + "\" type=\"4\"><webPr url=\"http://old.example/" + i + "\"/></connection>"))
               + "</connections>";

        private static XDocument ReadConnections(string workbookFile)
        {
            using (var zip = new ZipFile(workbookFile))
            using (var stream = zip.GetInputStream(zip.GetEntry("xl/connections.xml")))
                return XDocument.Load(stream);
        }

        [Fact]
        public void TheNamedWebConnectionOfTheTemplateGetsTheNewAddress()
        {
            var address = CatalogAddress.Parse("logicalCatalog://Reports/Navigator/Templates/Clients.xlsx");
            var catalog = new TemplateCatalog(address, Workbook(Connections("Clients", "Regions")));
            string destination = Path.Combine(Path.GetTempPath(), "nav-export-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                // The name is passed in lower case yet must match the connection named Clients, so
                // the match ignores case; Regions must keep its old URL.
                ExportHelper.UpdateConnection(catalog, address, destination, "clients", "http://127.0.0.1:8080/query?id=5");

                var urls = ReadConnections(destination).Root.Elements(Ss + "connection")
                    .ToDictionary(c => (string)c.Attribute("name"), c => (string)c.Element(Ss + "webPr").Attribute("url"));
                Assert.Equal("http://127.0.0.1:8080/query?id=5", urls["Clients"]);
                Assert.Equal("http://old.example/1", urls["Regions"]);
                // The other parts of the template are expected in the destination too.
                using (var zip = new ZipFile(destination))
                    Assert.NotNull(zip.GetEntry("xl/workbook.xml"));
            }
            finally
            {
                if (File.Exists(destination)) File.Delete(destination);
            }
        }

        [Fact]
        public void ATemplateWithoutConnectionsOrWebPartIsRefused()
        {
            var address = CatalogAddress.Parse("logicalCatalog://Reports/Navigator/Templates/Empty.xlsx");
            string destination = Path.Combine(Path.GetTempPath(), "nav-export-" + Guid.NewGuid().ToString("N") + ".xlsx");

            var empty = new TemplateCatalog(address, Workbook("<connections xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"/>"));
            // A connections part with no connection at all is refused with MissingMemberException.
            Assert.Throws<MissingMemberException>(() => ExportHelper.UpdateConnection(empty, address, destination, "Clients", "http://127.0.0.1/"));

            var noWeb = new TemplateCatalog(address, Workbook("<connections xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><connection name=\"Clients\"/></connections>"));
            // A connection with the right name but no webPr element is refused the same way.
            Assert.Throws<MissingMemberException>(() => ExportHelper.UpdateConnection(noWeb, address, destination, "Clients", "http://127.0.0.1/"));

            // An address the catalog does not hold is a catalog error.
            Assert.Throws<CatalogException>(() => ExportHelper.UpdateConnection(noWeb, CatalogAddress.Parse("logicalCatalog://Reports/Other"), destination, "Clients", "http://127.0.0.1/"));
            // None of the three refusals leaves a destination file behind.
            Assert.False(File.Exists(destination));
        }
    }
}
