/*
 * Downloads an Excel workbook from the catalog service, unpacks it into a temporary folder,
 * rewrites the web-connection URL in xl/connections.xml and packs the folder into the destination
 * file. UpdateConnection runs the steps in order: save the stream to a temp file, extract it, call
 * ReplaceConnection, zip the folder, then delete the temp folder and file. The cleanup runs only
 * after the new archive is written.
 */
using LorreNor.Catalog;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace LorreNor.Navigator
{
    public static class ExportHelper
    {
        /// <summary>
        /// Обновление информации о подключении
        /// </summary>
        public static void UpdateConnection(ICatalogService catalogService, CatalogAddress catalogAddress, string destinationFile, string connectionName, string httpAddress)
        {
            string tempFileName = System.IO.Path.GetTempFileName();

            // The folder is named after the unique temp file, so each call gets its own folder;
            // for example, tmpA1.tmp gives <temp>/tmpA1.
            String fnFolder = Path.GetFileNameWithoutExtension(tempFileName);
            String folder = Path.Combine(Path.GetTempPath(), fnFolder);

            // Any leftover folder with that name is removed so stale files don't end up in the new
            // archive.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);

            {
                using (Stream outputStream = catalogService.CreateInstance<System.IO.Stream>(catalogAddress))
                    SaveStreamToFile(outputStream, tempFileName);
            }

            FastZip zip = new FastZip();
            // A null file filter extracts every entry.
            zip.ExtractZip(tempFileName, folder, null);


            // Находим описание подключения в папке xl

            String connectionFile = Path.Combine(folder, "xl", "connections.xml");

            // ReplaceConnection edits the extracted file in place, so it must run before
            // CreateZip.
            ReplaceConnection(connectionFile, connectionName, httpAddress);

            // Упаковываем обратно в файл

            zip.CreateZip(destinationFile, folder, true, null);

            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            
            if (File.Exists(tempFileName))
                File.Delete(tempFileName);
        }

        #region SaveStreamToFile

        private static void SaveStreamToFile(Stream outputStream, string filename)
        {
            if (File.Exists(filename))
                File.Delete(filename);

            using (FileStream fileStream = File.Create(filename))
            {
                Byte[] buffer = new Byte[4096];
                Int32 read;
                // Copies in 4096-byte chunks until Read returns 0. Only the bytes actually read
                // are written, so a short last chunk is not padded.
                while ((read = outputStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    fileStream.Write(buffer, 0, read);
                }
            }
        } 

        #endregion

        private static void ReplaceConnection(string xmlFileName, string connectionName, string httpAddress)
        {
            // This is an XName namespace prefix: "ss + connections" gives the expanded name
            // {namespace}connections.
            String ss = "{http://schemas.openxmlformats.org/spreadsheetml/2006/main}";

            XDocument xdoc = XDocument.Load(xmlFileName);
            XElement rootElement = xdoc.Element(ss + "connections");

            {
                if (rootElement == null)
                    throw new MissingMemberException("В шаблоне Excel не найдена секция описания соединений [connections]");

                if (!rootElement.HasElements)
                    throw new MissingMemberException("В шаблоне Excel секция [connections] не содержит соединений");

                IEnumerable<XElement> connections = rootElement.Elements();
                foreach (XElement connection in connections)
                {
                    XAttribute nameAttribut = connection.Attribute("name");
                    // Connections without a name attribute are skipped, and names match ignoring
                    // case. Every matching connection gets the new URL. If none matches, the file
                    // is saved unchanged without an error.
                    if (nameAttribut == null || !String.Equals(nameAttribut.Value, connectionName, StringComparison.OrdinalIgnoreCase))
                        continue;

                    XElement webPrEl = connection.Element(ss + "webPr");
                    if (webPrEl == null)
                        throw new MissingMemberException("В шаблоне Excel отсутствует описатель web-соединения [webPr]");

                    XAttribute urlAttribute = webPrEl.Attribute("url");
                    if (urlAttribute == null)
                        throw new MissingMemberException("В шаблоне Excel отсутствует строка подключения [url]");

                    urlAttribute.Value = httpAddress;
                };
            }
            // The file is saved back over the extracted copy so that CreateZip packs the change.
            xdoc.Save(xmlFileName);
        }
    }
}
