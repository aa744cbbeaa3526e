/*
 * Exports the same two-row client table through the Excel and ODS exporters and opens the zip
 * packages they write to check cell values, types and category captions, then checks cancellation
 * and a column ordinal the reader lacks. Clients supplies the data reader, Columns the layout
 * keyed by reader ordinal, and Part reads one XML entry of a result.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using LorreNor.DataExporters;
using Xunit;

namespace Tests.Navigator
{
    public class DataExporterTests
    {
        /// <summary>
        /// XML namespaces of SpreadsheetML for the xlsx parts and of OpenDocument table and office
        /// for content.xml.
        /// </summary>
        private static readonly XNamespace Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private static readonly XNamespace Table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
        private static readonly XNamespace Office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";

        private static DataTable Clients()
        {
            var table = new DataTable("ExportData");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Debt", typeof(decimal));
            table.Columns.Add("Opened", typeof(DateTime));
            table.Columns.Add("State", typeof(int));
            table.Rows.Add("Иванов & сын", 1250.5m, new DateTime(2020, 3, 1, 9, 30, 0), 1);
            // The second row has no debt (DBNull) and a date at midnight, so it exercises the
            // empty-cell case and a date without time.
            table.Rows.Add("Петров", DBNull.Value, new DateTime(2021, 12, 31), 2);
            return table;
        }

        /// <summary>Columns as the navigator builds them from its grid: headers and an indicator column with categories.</summary>
        private static ColumnExporterCollection Columns()
        {
            // The State column at ordinal 3 maps values to captions: 1 matches Equals "1" and
            // becomes "Активен", 2 matches GreaterThan "1" and becomes "Закрыт".
            var state = new ColumnExporter("State", 3, typeof(int)) { Header = "Состояние" };
            state.Categories.Add(new ColumnCategoryInfo(CategoryComparisonOperator.Equals, "1", "Активен"));
            state.Categories.Add(new ColumnCategoryInfo(CategoryComparisonOperator.GreaterThan, "1", "Закрыт"));
            return new ColumnExporterCollection
            {
                new ColumnExporter("Name", 0, typeof(string)) { Header = "Клиент", ColumnWidth = 120 },
                new ColumnExporter("Debt", 1, typeof(decimal)) { Header = "Долг" },
                new ColumnExporter("Opened", 2, typeof(DateTime)) { Header = "Открыт" },
                state,
            };
        }

        private static XDocument Part(string file, string name)
        {
            // The document is fully loaded before the entry stream and the archive are disposed,
            // so the caller gets a complete XDocument.
            using (var zip = new ZipFile(file))
            using (var stream = zip.GetInputStream(zip.GetEntry(name)))
                return XDocument.Load(stream);
        }

        [Fact]
        public void GridDataIsWrittenToAnExcelWorkbookWithTypedCellsAndCategoryCaptions()
        {
            var exporter = new ExcelDataExporter(CancellationToken.None);
            // Takes a temporary name and gives it the exporter's own extension.
            string file = Path.ChangeExtension(Path.GetTempFileName(), exporter.FileExtension);
            try
            {
                exporter.Export(file, Clients().CreateDataReader(), Columns(), "Клиенты");

                Assert.Equal("Клиенты", (string)Part(file, "xl/workbook.xml").Descendants(Main + "sheet").Single().Attribute("name"));
                var rows = Part(file, "xl/worksheets/sheet1.xml").Descendants(Main + "row").ToList();
                // One header row plus the two data rows.
                Assert.Equal(3, rows.Count);
                Assert.Equal(new[] { "Клиент", "Долг", "Открыт", "Состояние" }, rows[0].Elements().Select(c => c.Value).ToArray());

                // Cells are keyed by their reference, such as A2, because an empty value drops its
                // cell and positions can shift.
                var first = rows[1].Elements(Main + "c").ToDictionary(c => (string)c.Attribute("r"));
                Assert.Equal("Иванов & сын", first["A2"].Value);
                // The decimal is written with a point, whatever the current culture.
                Assert.Equal("1250.5", first["B2"].Value);
                // Dates are stored as OLE Automation serial numbers, so the text is parsed with
                // the invariant culture and converted back before comparing.
                Assert.Equal(new DateTime(2020, 3, 1, 9, 30, 0), DateTime.FromOADate(double.Parse(first["C2"].Value, System.Globalization.CultureInfo.InvariantCulture)));
                Assert.Equal("Активен", first["D2"].Value);
                // An empty value leaves its cell out.
                Assert.DoesNotContain(rows[2].Elements(), c => (string)c.Attribute("r") == "B3");
                // State 2 is greater than 1, so the second row gets the second category's caption.
                Assert.Equal("Закрыт", rows[2].Elements().Single(c => (string)c.Attribute("r") == "D3").Value);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AnOdsFileStartsWithItsMimetypeAndHoldsTypedCells()
        {
            var exporter = new OdsDataExporter(CancellationToken.None);
            string file = Path.ChangeExtension(Path.GetTempFileName(), exporter.FileExtension);
            try
            {
                exporter.Export(file, Clients().CreateDataReader(), Columns(), "Клиенты");

                using (var zip = new ZipFile(file))
                {
                    // OpenDocument requires the mimetype entry to be the first in the archive and
                    // stored uncompressed.
                    Assert.Equal("mimetype", zip[0].Name);
                    Assert.Equal(CompressionMethod.Stored, zip[0].CompressionMethod);
                }
                var rows = Part(file, "content.xml").Descendants(Table + "table-row").ToList();
                Assert.Equal(3, rows.Count);
                var cells = rows[1].Elements(Table + "table-cell").ToList();
                // Debt is a float cell with its number in office:value, the date goes in
                // office:date-value in ISO form, and the state cell shows its caption as text.
                Assert.Equal("float", (string)cells[1].Attribute(Office + "value-type"));
                Assert.Equal("1250.5", (string)cells[1].Attribute(Office + "value"));
                Assert.Equal("2020-03-01T09:30:00", (string)cells[2].Attribute(Office + "date-value"));
                Assert.Equal("Активен", cells[3].Value);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ACancelledExportStopsAndAColumnOutsideTheReaderFails()
        {
            var cancelled = new CancellationTokenSource();
            // The token is cancelled before Export starts; ThrowsAny also accepts exceptions
            // derived from OperationCanceledException.
            cancelled.Cancel();
            string file = Path.GetTempFileName();
            try
            {
                Assert.ThrowsAny<OperationCanceledException>(() => new ExcelDataExporter(cancelled.Token).Export(file, Clients().CreateDataReader(), Columns(), "Клиенты"));

                // Ordinal 7 lies outside the reader's four fields, which the ODS exporter is
                // expected to reject with ArgumentException.
                var columns = new ColumnExporterCollection { new ColumnExporter("Missing", 7, typeof(string)) };
                Assert.Throws<ArgumentException>(() => new OdsDataExporter(CancellationToken.None).Export(file, Clients().CreateDataReader(), columns, "Клиенты"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
