/*
 * Describes where template files are searched for and which parser handles them, read from an XML
 * element's "processor", "path", "mask" and "searchOption" attributes. TryReadFromXml fills
 * defaults, rejects search paths that are absolute or step into a parent folder, reports
 * rejections to both the alert aggregator and a log context tagged with the element's name and
 * position, and only then builds the object. The constructor normalizes the path, parses the
 * search option and builds a regex from the wildcard mask once, so matching later does not redo
 * it. ToString lists every field and serves as the sort key in SettingsBase.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class IncludeSetting
    {
        public IncludeSetting(string parserName, string searchPath, string fileNameMask, string searchOption)
        {
            ParserName = parserName;
            SearchPath = PathUtility.EnsureDirectorySeparatorCharAtTheEnd(searchPath);
            FileNameMask = fileNameMask;
            // Enum.TryParse is case-sensitive here and returns false for null, so a missing,
            // misspelled or differently cased option falls back to TopDirectoryOnly.
            if (Enum.TryParse(searchOption, out SearchOption searchOptionEnum))
            {
                SearchOption = searchOptionEnum;
            }
            else
            {
                SearchOption = SearchOption.TopDirectoryOnly;
            }

            FileNameRegex = PathUtility.WildcardToRegex(fileNameMask);
        }

        public string ParserName { get; }

        public string SearchPath { get; }

        public string FileNameMask { get; }

        public Regex FileNameRegex { get; }

        public SearchOption SearchOption { get; }

        public static bool TryReadFromXml(XElement element, ISharedConfigLogContext logContext, AlertAggregator alerts, out IncludeSetting includeSettings)
        {
            // XElement implements IXmlLineInfo; line and position are 0 unless the document was
            // loaded with line info enabled.
            IXmlLineInfo xmlInfo = element;
            ISharedConfigLogContext context = logContext.Derive($"[{element.Name}({xmlInfo.LineNumber};{xmlInfo.LinePosition})]", derivedSharedConfigLogWriter: null);

            // An element cannot hold two attributes with one name, so SingleOrDefault yields at
            // most one value, or null when absent; a missing "processor" leaves ParserName null.
            string parserName = element.Attributes("processor").SingleOrDefault()?.Value;
            string searchPath = element.Attributes("path").SingleOrDefault()?.Value;
            string fileNameMask = element.Attributes("mask").SingleOrDefault()?.Value;
            string searchOption = element.Attributes("searchOption").SingleOrDefault()?.Value;
            if (string.IsNullOrWhiteSpace(searchPath))
            {
                searchPath = $".{Path.DirectorySeparatorChar}";
            } 

            if (string.IsNullOrWhiteSpace(fileNameMask))
            {
                fileNameMask = "*";
            }

            // Example: "tpl/../x" and "tpl/.." are rejected, while "a..b" and "..tpl" pass because
            // neither contains ".." followed by a separator nor ends with "..".
            if (searchPath.Contains($"..{Path.DirectorySeparatorChar}") 
                || searchPath.Contains($"..{Path.AltDirectorySeparatorChar}") 
                || searchPath.EndsWith("..")
                || Path.IsPathRooted(searchPath))
            {
                string message = $"Путь поиска шаблонов содержит запрещённую компоненту поиска в папке верхнего уровня или является абсолютным путём: [{searchPath}].";
                // The error goes both to the aggregate alert list and to the element-scoped log,
                // and the caller gets false with a null result.
                alerts.Error(message);
                context.Error(message);
                includeSettings = null;
                return false;
            }

            includeSettings = new IncludeSetting(parserName, searchPath, fileNameMask, searchOption);
            return true;
        }

        public override string ToString()
        {
            // SettingsBase orders include settings case-insensitively by this text, so SearchPath
            // is the primary sort key, then the mask.
            return $"{nameof(SearchPath)}: {SearchPath}, {nameof(FileNameMask)}: {FileNameMask}, {nameof(ParserName)}: {ParserName}, {nameof(SearchOption)}: {SearchOption}";
        }
    }
}
