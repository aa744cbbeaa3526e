using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace LorreNor.DataExporters
{
    /// <summary>
    /// Writes the rows of a reader to a spreadsheet file: one sheet, a header row of the column headers,
    /// then one row per record; values keep their type (numbers, dates, booleans, text).
    /// </summary>
    public abstract class DataExporter
    {
        protected DataExporter(CancellationToken cancellationToken)
        {
            CancellationToken = cancellationToken;
        }

        protected CancellationToken CancellationToken { get; }

        /// <summary>Extension of the files written (with the dot).</summary>
        public abstract string FileExtension { get; }

        /// <summary>Writes the file; an existing file is replaced.</summary>
        public void Export(string path, IDataReader reader, ColumnExporterCollection columns, string sheetName)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException(nameof(path));
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));
            if (columns == null)
                throw new ArgumentNullException(nameof(columns));
            if (string.IsNullOrWhiteSpace(sheetName))
                sheetName = "Лист1";
            foreach (var column in columns)
            {
                if (column.ColumnIndex >= reader.FieldCount)
                    throw new ArgumentException("Колонка [" + column.ColumnName + "] (" + column.ColumnIndex + ") отсутствует в экспортируемых данных.", nameof(columns));
            }

            using (var file = File.Create(path))
            using (var zip = new ZipOutputStream(file))
            {
                zip.SetLevel(6);
                WritePackage(zip, reader, columns, sheetName);
                zip.Finish();
            }
        }

        protected abstract void WritePackage(ZipOutputStream zip, IDataReader reader, ColumnExporterCollection columns, string sheetName);

        /// <summary>The record values in column order, categories applied.</summary>
        protected object[] ReadRow(IDataReader reader, ColumnExporterCollection columns)
        {
            CancellationToken.ThrowIfCancellationRequested();
            var row = new object[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                object value = reader.GetValue(columns[i].ColumnIndex);
                row[i] = columns[i].GetExportValue(value is DBNull ? null : value);
            }
            return row;
        }

        protected static bool IsNumber(object value)
        {
            return value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal;
        }

        protected static string FormatNumber(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        protected static string Escape(string text)
        {
            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                switch (c)
                {
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '&': sb.Append("&amp;"); break;
                    case '"': sb.Append("&quot;"); break;
                    default:
                        // Characters XML does not allow are dropped.
                        if (c >= 0x20 || c == '\t' || c == '\n' || c == '\r') sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        protected static void AddEntry(ZipOutputStream zip, string name, string text)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(text);
            zip.PutNextEntry(new ZipEntry(name) { DateTime = DateTime.Now });
            zip.Write(bytes, 0, bytes.Length);
            zip.CloseEntry();
        }

        /// <summary>Adds an entry without compression (e.g. the "mimetype" of an OpenDocument file).</summary>
        protected static void AddStoredEntry(ZipOutputStream zip, string name, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            var crc = new Crc32();
            crc.Update(bytes);
            zip.PutNextEntry(new ZipEntry(name) { CompressionMethod = CompressionMethod.Stored, Size = bytes.Length, CompressedSize = bytes.Length, Crc = crc.Value, DateTime = DateTime.Now });
            zip.Write(bytes, 0, bytes.Length);
            zip.CloseEntry();
        }
    }

    /// <summary>Excel workbook (Office Open XML, .xlsx).</summary>
    public sealed class ExcelDataExporter : DataExporter
    {
        public ExcelDataExporter(CancellationToken cancellationToken) : base(cancellationToken) {}

        public override string FileExtension => ".xlsx";

        protected override void WritePackage(ZipOutputStream zip, IDataReader reader, ColumnExporterCollection columns, string sheetName)
        {
            AddEntry(zip, "[Content_Types].xml",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                + "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>"
                + "<Override PartName=\"/xl/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml\"/></Types>");
            AddEntry(zip, "_rels/.rels",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
            AddEntry(zip, "xl/_rels/workbook.xml.rels",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/>"
                + "<Relationship Id=\"rId2\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/></Relationships>");
            // Sheet names are at most 31 characters and cannot hold []:*?/\.
            string name = new string(Array.FindAll(sheetName.ToCharArray(), c => "[]:*?/\\".IndexOf(c) < 0));
            if (name.Length > 31) name = name.Substring(0, 31);
            AddEntry(zip, "xl/workbook.xml",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">"
                + "<sheets><sheet name=\"" + Escape(name) + "\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
            // Styles: 0 default, 1 bold header, 2 date and time.
            AddEntry(zip, "xl/styles.xml",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><styleSheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\">"
                + "<numFmts count=\"1\"><numFmt numFmtId=\"164\" formatCode=\"dd.mm.yyyy hh:mm:ss\"/></numFmts>"
                + "<fonts count=\"2\"><font><sz val=\"10\"/><name val=\"Arial\"/></font><font><b/><sz val=\"10\"/><name val=\"Arial\"/></font></fonts>"
                + "<fills count=\"2\"><fill><patternFill patternType=\"none\"/></fill><fill><patternFill patternType=\"gray125\"/></fill></fills>"
                + "<borders count=\"1\"><border><left/><right/><top/><bottom/><diagonal/></border></borders>"
                + "<cellStyleXfs count=\"1\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\"/></cellStyleXfs>"
                + "<cellXfs count=\"3\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\"/><xf numFmtId=\"0\" fontId=\"1\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyFont=\"1\"/>"
                + "<xf numFmtId=\"164\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\"/></cellXfs></styleSheet>");

            var sheet = new StringBuilder();
            sheet.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\">");
            sheet.Append("<sheetViews><sheetView workbookViewId=\"0\"><pane ySplit=\"1\" topLeftCell=\"A2\" activePane=\"bottomLeft\" state=\"frozen\"/></sheetView></sheetViews>");
            if (columns.Count > 0)
            {
                sheet.Append("<cols>");
                for (int i = 0; i < columns.Count; i++)
                {
                    int width = columns[i].ColumnWidth > 0 ? columns[i].ColumnWidth : 10;
                    sheet.Append("<col min=\"").Append(i + 1).Append("\" max=\"").Append(i + 1).Append("\" width=\"").Append(FormatNumber(width / 7.0 + 1)).Append("\" customWidth=\"1\"/>");
                }
                sheet.Append("</cols>");
            }
            sheet.Append("<sheetData>");
            int rowNumber = 1;
            sheet.Append("<row r=\"1\">");
            for (int i = 0; i < columns.Count; i++)
                AppendCell(sheet, i, rowNumber, columns[i].Header ?? columns[i].ColumnName, 1);
            sheet.Append("</row>");
            while (reader.Read())
            {
                object[] values = ReadRow(reader, columns);
                rowNumber++;
                sheet.Append("<row r=\"").Append(rowNumber).Append("\">");
                for (int i = 0; i < values.Length; i++)
                    AppendCell(sheet, i, rowNumber, values[i], 0);
                sheet.Append("</row>");
            }
            sheet.Append("</sheetData></worksheet>");
            AddEntry(zip, "xl/worksheets/sheet1.xml", sheet.ToString());
        }

        internal static string CellReference(int column, int row)
        {
            string letters = string.Empty;
            for (int c = column + 1; c > 0; c = (c - 1) / 26)
                letters = (char)('A' + (c - 1) % 26) + letters;
            return letters + row.ToString(CultureInfo.InvariantCulture);
        }

        private static void AppendCell(StringBuilder sheet, int column, int row, object value, int style)
        {
            if (value == null)
                return;
            string reference = CellReference(column, row);
            string styleAttribute = style != 0 ? " s=\"" + style + "\"" : string.Empty;
            if (IsNumber(value))
                sheet.Append("<c r=\"").Append(reference).Append('"').Append(styleAttribute).Append("><v>").Append(FormatNumber(value)).Append("</v></c>");
            else if (value is bool)
                sheet.Append("<c r=\"").Append(reference).Append("\" t=\"b\"").Append(styleAttribute).Append("><v>").Append((bool)value ? "1" : "0").Append("</v></c>");
            else if (value is DateTime)
                sheet.Append("<c r=\"").Append(reference).Append("\" s=\"2\"><v>").Append(FormatNumber(((DateTime)value).ToOADate())).Append("</v></c>");
            else
                sheet.Append("<c r=\"").Append(reference).Append("\" t=\"inlineStr\"").Append(styleAttribute).Append("><is><t xml:space=\"preserve\">").Append(Escape(Convert.ToString(value, CultureInfo.CurrentCulture))).Append("</t></is></c>");
        }
    }

    /// <summary>OpenDocument spreadsheet (.ods).</summary>
    public sealed class OdsDataExporter : DataExporter
    {
        public OdsDataExporter(CancellationToken cancellationToken) : base(cancellationToken) {}

        public override string FileExtension => ".ods";

        protected override void WritePackage(ZipOutputStream zip, IDataReader reader, ColumnExporterCollection columns, string sheetName)
        {
            // The mimetype comes first and uncompressed, so the format can be recognised by its first bytes.
            AddStoredEntry(zip, "mimetype", "application/vnd.oasis.opendocument.spreadsheet");
            AddEntry(zip, "META-INF/manifest.xml",
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><manifest:manifest xmlns:manifest=\"urn:oasis:names:tc:opendocument:xmlns:manifest:1.0\" manifest:version=\"1.2\">"
                + "<manifest:file-entry manifest:full-path=\"/\" manifest:media-type=\"application/vnd.oasis.opendocument.spreadsheet\"/>"
                + "<manifest:file-entry manifest:full-path=\"content.xml\" manifest:media-type=\"text/xml\"/></manifest:manifest>");

            var content = new StringBuilder();
            content.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-content xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" ")
                .Append("xmlns:table=\"urn:oasis:names:tc:opendocument:xmlns:table:1.0\" xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\" ")
                .Append("xmlns:style=\"urn:oasis:names:tc:opendocument:xmlns:style:1.0\" xmlns:fo=\"urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0\" office:version=\"1.2\">")
                .Append("<office:automatic-styles><style:style style:name=\"hdr\" style:family=\"table-cell\"><style:text-properties fo:font-weight=\"bold\"/></style:style>");
            for (int i = 0; i < columns.Count; i++)
            {
                int width = columns[i].ColumnWidth > 0 ? columns[i].ColumnWidth : 70;
                content.Append("<style:style style:name=\"co").Append(i).Append("\" style:family=\"table-column\"><style:table-column-properties style:column-width=\"")
                    .Append(FormatNumber(Math.Round(width * 0.0265, 3))).Append("cm\"/></style:style>");
            }
            content.Append("</office:automatic-styles><office:body><office:spreadsheet><table:table table:name=\"").Append(Escape(sheetName)).Append("\">");
            for (int i = 0; i < columns.Count; i++)
                content.Append("<table:table-column table:style-name=\"co").Append(i).Append("\"/>");
            content.Append("<table:table-row>");
            foreach (var column in columns)
                content.Append("<table:table-cell table:style-name=\"hdr\" office:value-type=\"string\"><text:p>").Append(Escape(column.Header ?? column.ColumnName)).Append("</text:p></table:table-cell>");
            content.Append("</table:table-row>");
            while (reader.Read())
            {
                object[] values = ReadRow(reader, columns);
                content.Append("<table:table-row>");
                foreach (object value in values)
                    AppendCell(content, value);
                content.Append("</table:table-row>");
            }
            content.Append("</table:table></office:spreadsheet></office:body></office:document-content>");
            AddEntry(zip, "content.xml", content.ToString());
        }

        private static void AppendCell(StringBuilder content, object value)
        {
            if (value == null)
                content.Append("<table:table-cell/>");
            else if (IsNumber(value))
                content.Append("<table:table-cell office:value-type=\"float\" office:value=\"").Append(FormatNumber(value)).Append("\"><text:p>").Append(Escape(Convert.ToString(value, CultureInfo.CurrentCulture))).Append("</text:p></table:table-cell>");
            else if (value is bool)
                content.Append("<table:table-cell office:value-type=\"boolean\" office:boolean-value=\"").Append((bool)value ? "true" : "false").Append("\"><text:p>").Append((bool)value ? "ИСТИНА" : "ЛОЖЬ").Append("</text:p></table:table-cell>");
            else if (value is DateTime)
                content.Append("<table:table-cell office:value-type=\"date\" office:date-value=\"").Append(((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)).Append("\"><text:p>").Append(((DateTime)value).ToString(CultureInfo.CurrentCulture)).Append("</text:p></table:table-cell>");
            else
                content.Append("<table:table-cell office:value-type=\"string\"><text:p>").Append(Escape(Convert.ToString(value, CultureInfo.CurrentCulture))).Append("</text:p></table:table-cell>");
        }
    }
}
