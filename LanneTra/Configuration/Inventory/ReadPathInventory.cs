/*
 * Loads an XML inventory file, checks that its root is an unqualified inventory element whose
 * format attribute has major and minor version 1.0, and picks a concrete reader depending on
 * whether the root has an application or an extension child. The base class keeps the loaded
 * document and a derived log context. Alerts, extension keys and root attributes are each built on
 * first access and cached in a private field. Root settings follow the same pattern, but are
 * filled by the subclass's ReadSettings. TryRead reports failure by returning false, while Read
 * throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using LanneTra.Configuration.Log;
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    abstract class ReadPathInventory
    {
        /// <summary>
        /// Only Major and Minor are compared, so a format of 1.0.7 is accepted while 1.1.0 or 2.0.0
        /// is rejected.
        /// </summary>
        private static readonly SemanticVersion SupportedFormat = new SemanticVersion(1, 0, 0);

        protected readonly XDocument InventoryDocument;
        protected readonly ISharedConfigLogContext Log;
        /// <summary>
        /// Null means the alerts have not been read yet; the same convention holds for the
        /// extensions and rootAttributes fields below.
        /// </summary>
        private AlertMessage[] alerts;
        private ExtensionKey[] extensions;
        private TagAttributeCollection rootAttributes;
        /// <summary>
        /// Filled by the subclass in ReadSettings; while it stays null, every RootSettings access
        /// calls ReadSettings again.
        /// </summary>
        protected SettingsBase RootSettingsBase;

        /// <summary>
        /// Implementations are expected to assign RootSettingsBase, which RootSettings returns
        /// after calling this.
        /// </summary>
        protected abstract void ReadSettings();

        public string FilePath { get; }

        protected ReadPathInventory(string filePath, XDocument inventoryDocument, ISharedConfigLogContext log)
        {
            FilePath = filePath;
            InventoryDocument = inventoryDocument;
            Log = log;
        }

        /// <summary>
        /// Gives a null result and false for a missing or misnamed root, an absent, unparsable or
        /// unsupported format, a root with neither child, or any exception while opening or
        /// parsing; only the exception case is logged.
        /// </summary>
        public static bool TryRead(string filePath, ISharedConfigLogContext parentLogContext, out ReadPathInventory pathInventory)
        {
            var log = parentLogContext.Derive(nameof(ReadPathInventory));
            try
            {
                using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    var xDocument = XDocument.Load(fileStream);
                    if (xDocument.Root == null)
                    {
                        pathInventory = null;
                        return false;
                    }

                    var xInventory = xDocument.Root;

                    // The string converts to an XName with no namespace, so a root element placed
                    // in an XML namespace does not match.
                    if (xInventory.Name != "inventory")
                    {
                        pathInventory = null;
                        return false;
                    }

                    var formatSttributeValue = xInventory.Attribute("format")?.Value;
                    if (formatSttributeValue == null || !SemanticVersion.TryParse(formatSttributeValue, out var semanticVersion)
                                                     || semanticVersion.Major != SupportedFormat.Major
                                                     || semanticVersion.Minor != SupportedFormat.Minor)
                    {
                        pathInventory = null;
                        return false;
                    }

                    // Only direct children count, and application is tested first, so a root
                    // holding both children yields an application inventory.
                    if (xDocument.Root.XPathSelectElement("./application") != null)
                    {
                        pathInventory = new ApplicationReadPathInventory(filePath, xDocument, log);
                        return true;
                    }
                    else if (xDocument.Root.XPathSelectElement("./extension") != null)
                    {
                        pathInventory = new ExtensionReadPathInventory(filePath, xDocument, log);
                        return true;
                    }
                    else
                    {
                        pathInventory = null;
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                log.Error($"Error reading pathInventory: {e}");
                pathInventory = null;
                return false;
            }
        }

        public static ReadPathInventory Read(string filePath, ISharedConfigLogContext parentLogContext)
        {
            // The whole document is loaded into memory before the stream is disposed, so the
            // returned inventory does not depend on the file staying open.
            using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                var xDocument = XDocument.Load(fileStream);

                return Read(filePath, xDocument, parentLogContext);
            }
        }
        /// <summary>
        /// Applies the same checks as TryRead in the same order, but signals each failure with a
        /// plain Exception and lets load or XPath errors propagate.
        /// </summary>
        public static ReadPathInventory Read(string filePath, XDocument xDocument, ISharedConfigLogContext parentLogContext)
        {
            var log = parentLogContext.Derive(nameof(ReadPathInventory));

            if (xDocument.Root == null)
            {
                throw new Exception("Файл не является корректным xml-документом инвентаризации");
            }

            var xInventory = xDocument.Root;

            if (xInventory.Name != "inventory")
            {
                throw new Exception("Файл не является корректным xml-документом инвентаризации");
            }

            var formatSttributeValue = xInventory.Attribute("format")?.Value;
            if (formatSttributeValue == null || !SemanticVersion.TryParse(formatSttributeValue, out var semanticVersion)
                                             || semanticVersion.Major != SupportedFormat.Major
                                             || semanticVersion.Minor != SupportedFormat.Minor)
            {
                // When the attribute is missing, formatSttributeValue is null and the
                // concatenation appends nothing.
                throw new Exception("Файл содержит неподдерживаемую версию формата: " + formatSttributeValue);
            }

            if (xDocument.Root.XPathSelectElement("./application") != null)
            {
                return new ApplicationReadPathInventory(filePath, xDocument, log);
            }
            else if (xDocument.Root.XPathSelectElement("./extension") != null)
            {
                return new ExtensionReadPathInventory(filePath, xDocument, log);
            }

            throw new Exception("Файл не является корректным xml-документом инвентаризации");
        }

        /// <summary>
        /// ReadAlerts assigns either a parsed array or an empty one, so after the first access this
        /// getter does not re-read the document.
        /// </summary>
        public AlertMessage[] Alerts
        {
            get
            {
                if (alerts == null)
                    ReadAlerts();
                return alerts;
            }
        }

        private void ReadAlerts()
        {
            try
            {
                if (alerts != null)
                    return;

                var xAlerts = InventoryDocument.Root.XPathSelectElements("./alerts/alert");
                alerts = xAlerts
                                  .Select(el =>
                                  {
                                      var kind = el.Attribute("type")?.Value;
                                      // A missing or unrecognised type attribute makes TryParse
                                      // fail, and the alert is dropped rather than reported.
                                      if (!Enum.TryParse<InventoryAlertKind>(kind, out var alertKind))
                                          return null;

                                      var message = el.Attribute("message")?.Value;

                                      var path = el.Attribute("path")?.Value;

                                      var line = el.Attribute("line")?.Value;
                                      var position = el.Attribute("position")?.Value;

                                      // Both position attributes absent gives an alert without
                                      // position; if only one is present, parsing the null one
                                      // fails and the alert is dropped, e.g. line="12" with no
                                      // position attribute.
                                      if (line == null && position == null)
                                          return new AlertMessage(alertKind, message, path, null);

                                      if (!int.TryParse(line, out var parsedLine) || !long.TryParse(position, out var parsedPosition))
                                          return null;

                                      var filePosInfo = new FilePositionInfo(parsedLine, parsedPosition);

                                      return new AlertMessage(alertKind, message, path, filePosInfo);
                                  })
                                  .Where(x => x != null)
                                  .ToArray();
            }
            catch (Exception e)
            {
                // An exception thrown anywhere in the projection discards the whole list,
                // including alerts that had already parsed.
                alerts = Array.Empty<AlertMessage>();
                Log.Error(e.ToString());
            }
        }

        /// <summary>
        /// Reading this property triggers the lazy alert load; only the Critical kind counts as an
        /// error.
        /// </summary>
        public bool ThereAreErrorAlerts => Alerts.Any(x => x.AlertKind == InventoryAlertKind.Critical);

        public ExtensionKey[] Extensions
        {
            get
            {
                if (extensions == null)
                    ReadExtensions();
                return extensions;
            }
        }

        private void ReadExtensions()
        {
            try
            {
                if (extensions != null)
                    return;

                // Collects ext entries listed directly under application and those under each
                // block child of application.
                var xExts = InventoryDocument.Root.XPathSelectElements("./application/extensions/ext")
                                                  .Union(InventoryDocument.Root.XPathSelectElements("./application/block/extensions/ext"));
                extensions = xExts.Select(el =>
                    {
                        var kind = el.Attribute("type")?.Value;
                        var name = el.Attribute("name")?.Value;
                        var version = el.Attribute("version")?.Value;
                        // Only the version has to be present and parsable; type and name may be
                        // null and still form a key.
                        if (version != null && SemanticVersion.TryParse(version, out var semanticVersion))
                            return new ExtensionKey(kind, name, semanticVersion);
                        else return null;
                    })
                                  .Where(x => x != null)
                                  .Distinct(ExtensionKey.EqualityComparer)
                                  .ToArray();
            }
            catch (Exception e)
            {
                // On failure the cache holds an empty array, so the error is logged once and later
                // reads return no extensions.
                extensions = Array.Empty<ExtensionKey>();
                Log.Error(e.ToString());
            }
        }

        /// <summary>
        /// Delegates loading to the subclass; see the note on RootSettingsBase about repeated calls
        /// when it stays null.
        /// </summary>
        public SettingsBase RootSettings
        {
            get
            {
                if (RootSettingsBase == null)
                {
                    ReadSettings();
                }
                return RootSettingsBase;
            }
        }

        public TagAttributeCollection RootAttributes
        {
            get
            {
                if (rootAttributes == null)
                {
                    ReadRootAttributes();
                }
                return rootAttributes;
            }
        }

        private void ReadRootAttributes()
        {
            try
            {
                if (rootAttributes != null)
                    return;

                // The collection is assigned before it is filled, so if an Add throws, the
                // attributes added so far stay cached and are not re-read.
                rootAttributes = new TagAttributeCollection();

                var inventory = InventoryDocument.Root;

                // xmlns declarations are skipped; namespaced attributes keep their local name and
                // pass their namespace URI separately.
                var attributeCollection = inventory.Attributes().Where(a => !a.IsNamespaceDeclaration);

                foreach (var attribute in attributeCollection)
                {
                    rootAttributes.Add(attribute.Name.LocalName, attribute.Value, attribute.Name.NamespaceName);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
        }
    }
}
