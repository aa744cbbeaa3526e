/*
 * Keeps the in-memory state of a "prepared" XML document: two counters, an inventory hash, an
 * algorithms version, a root directory, a list of changeset items and a list of extension items.
 * TryRead parses an existing file into an instance. Callers then confirm entries through
 * AddOrUpdateItem or AddExtension, or drop them through the Forget methods, and Write serializes
 * the whole state back to the same FileInfo. Change tracking combines a touched flag on each entry
 * with a hasChanges flag. Entries read from disk start untouched, and any entry still untouched
 * when Write runs is written, and set in memory, as Removed.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using LanneTra.Configuration.Log;

#endregion

namespace LanneTra.Configuration.Inventory
{
    internal sealed class PreparedXmlFile
    {
        /// <summary>
        /// Write always emits this as the format attribute, and TryRead compares the parsed format
        /// against it.
        /// </summary>
        private static readonly SemanticVersion SupportedFormat = new SemanticVersion(1, 0, 0, null, null);

        /// <summary>
        /// Builds a fresh file: both lists start empty, the root directory is the fixed default,
        /// and hasChanges starts true, so HasChanges reports true before anything is added.
        /// </summary>
        public PreparedXmlFile(long zit, long zv, string applicationInventoryHash, SemanticVersion algorithmsVersion, FileInfo fileInfo)
        {
            this.zit = zit;
            this.zv = zv;
            ApplicationInventoryHash = applicationInventoryHash;
            AlgorithmsVersion = algorithmsVersion;
            FileInfo = fileInfo;
            rootDirectory = PreparationRootDirectoryName;
            items = new List<ChangesetItem>();
            extensions = new List<ExtensionItem>();
            hasChanges = true;
        }

        /// <summary>
        /// Only TryRead uses this constructor. Its entries arrive untouched, hasChanges stays
        /// false, and a null root directory falls back to the default name.
        /// </summary>
        private PreparedXmlFile(long zit, long zv, string applicationInventoryHash, SemanticVersion algorithmsVersion, string rootDirectory, List<ChangesetItem> items, List<ExtensionItem> extensions, FileInfo fileInfo)
        {
            this.zit = zit;
            this.zv = zv;
            this.rootDirectory = rootDirectory ?? PreparationRootDirectoryName;
            ApplicationInventoryHash = applicationInventoryHash;
            AlgorithmsVersion = algorithmsVersion;
            this.items = items;
            this.extensions = extensions;
            FileInfo = fileInfo;
        }

        public FileInfo FileInfo { get; }

        /// <summary>
        /// These are read-only wrappers over the live lists, but the entries are mutable classes,
        /// so callers can still change their fields.
        /// </summary>
        public IReadOnlyCollection<ChangesetItem> Items => items.AsReadOnly();

        public IReadOnlyCollection<ExtensionItem> Extensions => extensions.AsReadOnly();

        /// <summary>
        /// Also true when any entry is untouched and not yet Removed, because Write would turn that
        /// entry into Removed. For example, a file read by TryRead with one Success item that no
        /// AddOrUpdateItem call touched reports true even though nothing was set explicitly.
        /// </summary>
        public bool HasChanges => hasChanges || items.Any(i => !i.IsTouched && i.ItemStatus != ItemStatus.Removed) || extensions.Any(i => !i.IsTouched && i.ItemStatus != ItemStatus.Removed);

        public long Zit
        {
            get => zit;
            // Assigning the value already held leaves hasChanges alone, so only a real change
            // counts.
            set
            {
                if (zit == value) return;
                zit = value;
                hasChanges = true;
            }
        }

        public long Zv
        {
            get => zv;
            set
            {
                if (zv == value) return;
                zv = value;
                hasChanges = true;
            }
        }

        public string ApplicationInventoryHash { get; }

        public SemanticVersion AlgorithmsVersion { get; private set; }

        public string RootDirectory => rootDirectory;

        /// <summary>
        /// Extensions are matched by Id only. A new extension is added touched, with status Success
        /// and directory ./prep/&lt;id&gt; built with the platform separator. An existing one is
        /// only marked touched and reset to Success; its type, timestamp, name, version and
        /// directory stay as they were.
        /// </summary>
        public void AddExtension(string id, string type, long timestamp, string extensionType, string extensionName, string extensionVersion)
        {
            var existItem = extensions.FirstOrDefault(x => x.Id.Equals(id));
            var directory = $@".{Path.DirectorySeparatorChar}{PreparationRootDirectoryName}{Path.DirectorySeparatorChar}{id}";
            if (existItem == null)
            {
                extensions.Add(new ExtensionItem(id, ItemStatus.Success, type, directory, timestamp, extensionType, extensionName, extensionVersion, true));
                hasChanges = true;
            }
            else
            {
                existItem.IsTouched = true;
                if (existItem.ItemStatus != ItemStatus.Success)
                {
                    existItem.ItemStatus = ItemStatus.Success;
                    hasChanges = true;
                }
            }
        }

        /// <summary>
        /// An item is matched by the triple Id, Source and ChangesetType, so the same id with two
        /// changeset types gives two entries. Both branches point Directory at
        /// ./prep/prepared-&lt;source&gt; and TemplateDirectory at its t subfolder. For source "a"
        /// on Windows these are .\prep\prepared-a and .\prep\prepared-a\t.
        /// </summary>
        public void AddOrUpdateItem(string id, string source, string changesetType, ItemStatus itemStatus = ItemStatus.Success, string error = null, bool retry = false)
        {
            var existItem = items.FirstOrDefault(i => i.Id.Equals(id) && source.Equals(i.Source) && changesetType.Equals(i.ChangesetType));
            if (existItem == null)
            {
                var directory = $@".{Path.DirectorySeparatorChar}{PreparationRootDirectoryName}{Path.DirectorySeparatorChar}prepared-{source}";
                var templateDirectory = $@".{Path.DirectorySeparatorChar}{PreparationRootDirectoryName}{Path.DirectorySeparatorChar}prepared-{source}{Path.DirectorySeparatorChar}t";
                var item = new ChangesetItem(true)
                {
                    Id = id,
                    Source = source,
                    ItemStatus = itemStatus,
                    Message = error,
                    ChangesetType = changesetType,
                    Directory = directory,
                    TemplateDirectory = templateDirectory,
                    Retry = retry
                };
                items.Add(item);
                hasChanges = true;
            }
            else
            {
                // The directories are overwritten without setting hasChanges, so a differing path
                // read from disk does not by itself make HasChanges true. The new path is still
                // written on the next Write.
                existItem.Directory = $@".{Path.DirectorySeparatorChar}{PreparationRootDirectoryName}{Path.DirectorySeparatorChar}prepared-{source}";
                existItem.TemplateDirectory = $@".{Path.DirectorySeparatorChar}{PreparationRootDirectoryName}{Path.DirectorySeparatorChar}prepared-{source}{Path.DirectorySeparatorChar}t";
                if (existItem.Message != error)
                {
                    existItem.Message = error;
                    hasChanges = true;
                }

                if (existItem.ItemStatus != itemStatus)
                {
                    existItem.ItemStatus = itemStatus;
                    hasChanges = true;
                }

                // Retry is neither written by Write nor read by TryRead, so it exists only in
                // memory, and changing it does not flag hasChanges.
                existItem.Retry = retry;
                existItem.IsTouched = true;
            }
        }

        /// <summary>
        /// Removes every item with this id and source, whatever its changeset type, unlike the
        /// three-part match in AddOrUpdateItem. If nothing matched, hasChanges stays as it was.
        /// </summary>
        public void ForgetItem(string id, string source)
        {
            var count = items.RemoveAll(x => x.Id.Equals(id) && x.Source.Equals(source));
            if (count > 0)
                hasChanges = true;
        }

        /// <summary>
        /// Removes every extension with this id. If none matched, hasChanges is not set.
        /// </summary>
        public void ForgetExtension(string id)
        {
            var count = extensions.RemoveAll(x => x.Id.Equals(id));
            if (count <= 0) return;
            hasChanges = true;
        }

        /// <summary>
        /// Starts a new marking pass. Every entry that is not passed again to AddOrUpdateItem or
        /// AddExtension before Write is written as Removed.
        /// </summary>
        public void ResetChangeTracking()
        {
            hasChanges = false;
            for (var i = 0; i < items.Count; i++) items[i].IsTouched = false;
            for (var i = 0; i < extensions.Count; i++) extensions[i].IsTouched = false;
        }

        /// <summary>
        /// Parses the file step by step. At the first bad piece it logs an error and returns false
        /// with a null result: a missing root or one not named prepared, a missing or unparsable
        /// format, a format that fails the version check, zit or zv that are not integers, an
        /// unparsable algorithmsVersion, or an item lacking id, status or source. Any exception,
        /// such as a missing file or malformed XML, is caught, logged and turned into false.
        /// </summary>
        public static bool TryRead(FileInfo preparedFileInfo, ISharedConfigLogContext parentLogContext, out PreparedXmlFile preparedXmlFile)
        {
            var logContext = parentLogContext.Derive("PreparedXml." + nameof(TryRead), null);
            try
            {
                XDocument xDocument;
                // The file is opened read-only with FileShare.Read, so other readers can open it
                // but writers cannot. XDocument.Load reads the whole document before the stream is
                // closed.
                using (var fileStream = new FileStream(preparedFileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.Read)) xDocument = XDocument.Load(fileStream);

                var rootElement = xDocument.Root;
                if (rootElement == null)
                {
                    logContext.Error("Нет корневого xml-элемента xD.");
                    preparedXmlFile = null;
                    return false;
                }

                var preparedElement = rootElement;
                if (preparedElement.Name != "prepared")
                {
                    logContext.Error("Нет элемента [prepared].");
                    preparedXmlFile = null;
                    return false;
                }

                var format = preparedElement.Attribute("format")?.Value;
                if (string.IsNullOrWhiteSpace(format))
                {
                    logContext.Error("Не задан атрибут [changes.format].");
                    preparedXmlFile = null;
                    return false;
                }

                if (!SemanticVersion.TryParse(format, out var formatVersion))
                {
                    logContext.Error($"Не удалось выполнить разбор версии формата документа [{format}].");
                    preparedXmlFile = null;
                    return false;
                }

                if (formatVersion.Major != SupportedFormat.Major && formatVersion.Minor != SupportedFormat.Minor)
                {
                    logContext.Error($"Не поддерживаемая версия формата документа [{formatVersion}]. Поддерживается [{SupportedFormat}]");
                    preparedXmlFile = null;
                    return false;
                }

                var zitAttribute = preparedElement.Attribute("zit")?.Value;
                var zvAttribute = preparedElement.Attribute("zv")?.Value;
                if (!long.TryParse(zitAttribute, out var zit) || !long.TryParse(zvAttribute, out var zv))
                {
                    logContext.Error($"Не удалось разобрать атрибуты [changes.zit] и/или [changes.zv]: [{zitAttribute}] / [{zvAttribute}]");
                    preparedXmlFile = null;
                    return false;
                }

                // A missing inventoryHash is kept as an empty string rather than null.
                var applicationInventoryHash = preparedElement.Attribute("inventoryHash")?.Value ?? string.Empty;
                var algorithmsVersionAttribute = preparedElement.Attribute("algorithmsVersion")?.Value ?? string.Empty;
                if (!SemanticVersion.TryParse(algorithmsVersionAttribute, out var algorithmsVersion))
                {
                    logContext.Error($"Не удалось выполнить разбор версии алгоритмов [{algorithmsVersionAttribute}].");
                    preparedXmlFile = null;
                    return false;
                }

                var rootDirectory = preparedElement.Attribute("rootDirectory")?.Value ?? PreparationRootDirectoryName;
                var changesElement = preparedElement.Element("changes");
                var itemsCollection = new List<ChangesetItem>();
                // A missing changes element only produces a warning and yields an empty item list.
                if (changesElement == null)
                {
                    logContext.Warn("Нет элемента [changes].");
                }
                else
                {
                    var itemsElements = changesElement.Elements("item");
                    foreach (var itemElement in itemsElements)
                    {
                        var id = itemElement.Attribute("id")?.Value;
                        var status = itemElement.Attribute("status")?.Value;
                        var localType = itemElement.Attribute("type")?.Value;
                        var source = itemElement.Attribute("source")?.Value;
                        var directory = itemElement.Attribute("directory")?.Value;
                        var templateDirectory = itemElement.Attribute("templateDirectory")?.Value;
                        var message = itemElement.Attribute("message")?.Value;
                        // Each item needs an id, a source and a status that Enum.TryParse accepts,
                        // which is a member name such as Success or a number. One bad item fails
                        // the whole read. The type, directory, templateDirectory and message
                        // attributes may be absent and then stay null.
                        if (string.IsNullOrWhiteSpace(id) || string.IsNullOrWhiteSpace(status) || !Enum.TryParse(status, out ItemStatus itemStatus) || string.IsNullOrWhiteSpace(source))
                        {
                            logContext.Error($"Проблема со значениями атрибутов элемента: [{id}] / [{status}] / [{source}] / [{directory}]");

                            preparedXmlFile = null;
                            return false;
                        }

                        // Entries read from disk start untouched, so unless they are confirmed
                        // again they will be written as Removed.
                        var item = new ChangesetItem(false)
                        {
                            Id = id,
                            ItemStatus = itemStatus,
                            Source = source,
                            Directory = directory,
                            TemplateDirectory = templateDirectory,
                            Message = message,
                            ChangesetType = localType
                        };
                        itemsCollection.Add(item);
                    }
                }

                var extensionsElement = preparedElement.Element("extensions");
                var extensionsCollection = new List<ExtensionItem>();
                // Extensions are handled more leniently: an entry with an unparsable status or a
                // blank directory is skipped instead of failing the read.
                if (extensionsElement != null)
                {
                    var extensionsElements = extensionsElement.Elements("item");
                    foreach (var itemElement in extensionsElements)
                    {
                        var id = itemElement.Attribute("id")?.Value;
                        var status = itemElement.Attribute("status")?.Value;
                        var type = itemElement.Attribute("type")?.Value;
                        var extensionDirectory = itemElement.Attribute("directory")?.Value;
                        var extensionTimestamp = itemElement.Attribute("timestamp").Value;
                        var extensionType = itemElement.Attribute("extType")?.Value;
                        var extensionName = itemElement.Attribute("extName")?.Value;
                        var extensionVersion = itemElement.Attribute("extVersion")?.Value;
                        if (!Enum.TryParse(status, out ItemStatus itemStatus) || string.IsNullOrWhiteSpace(extensionDirectory))
                            continue;
                        // A timestamp that is not a valid long throws here, and the outer catch
                        // turns that into a failed read.
                        var extensionTs = long.Parse(extensionTimestamp);
                        extensionsCollection.Add(new ExtensionItem(id, itemStatus, type, extensionDirectory, extensionTs, extensionType, extensionName, extensionVersion, false));
                    }
                }

                preparedXmlFile = new PreparedXmlFile(zit, zv, applicationInventoryHash, algorithmsVersion, rootDirectory, itemsCollection, extensionsCollection, preparedFileInfo);
                return true;
            }
            catch (Exception ex)
            {
                logContext.Error($"Исключение: [{ex}]");
                preparedXmlFile = null;
                return false;
            }
        }

        /// <summary>
        /// Rewrites the whole file from memory. FileMode.Create truncates any previous content, and
        /// FileShare.None holds the file exclusively while writing. Exceptions are logged and not
        /// rethrown. Change tracking is not cleared here, so hasChanges keeps its value.
        /// </summary>
        public void Write(ISharedConfigLogContext logContext)
        {
            try
            {
                logContext.Verbose("Запись [" + FileInfo.FullName + "].");
                using (var fileStream = new FileStream(FileInfo.FullName, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                using (var xmlWriter = XmlWriter.Create(fileStream, new XmlWriterSettings {Indent = true}))
                {
                    xmlWriter.WriteStartElement("prepared");
                    // The format written is always SupportedFormat, whatever version was read.
                    xmlWriter.WriteAttributeString("format", SupportedFormat.ToString());
                    xmlWriter.WriteAttributeString("algorithmsVersion", AlgorithmsVersion.ToString());
                    xmlWriter.WriteAttributeString("zit", zit.ToString());
                    xmlWriter.WriteAttributeString("zv", zv.ToString());
                    xmlWriter.WriteAttributeString("inventoryHash", ApplicationInventoryHash);
                    xmlWriter.WriteAttributeString("rootDirectory", rootDirectory);
                    xmlWriter.WriteStartElement("changes");
                    // Items are written in list order, including those already Removed. The helper
                    // also turns untouched items into Removed as a side effect.
                    foreach (var item in items) WriteChangesetItem(xmlWriter, item);

                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("extensions");
                    foreach (var item in extensions) WriteExtensionItem(xmlWriter, item);

                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    xmlWriter.Flush();
                    fileStream.Flush();
                }
            }
            catch (Exception ex)
            {
                logContext.Error($"Исключение при записи [{FileInfo.FullName}]: [{ex}].");
            }
        }

        /// <summary>
        /// This method also changes the item: an untouched item gets status Removed in memory, so
        /// HasChanges stops counting it afterwards. A blank directory, templateDirectory or message
        /// is omitted rather than written empty, and TryRead reads it back as null.
        /// </summary>
        private static void WriteChangesetItem(XmlWriter xmlWriter, ChangesetItem changesetItem)
        {
            xmlWriter.WriteStartElement("item");
            if (changesetItem.IsTouched)
                xmlWriter.WriteAttributeString("status", changesetItem.ItemStatus.ToString());
            else
            {
                changesetItem.ItemStatus = ItemStatus.Removed;
                xmlWriter.WriteAttributeString("status", ItemStatus.Removed.ToString());
            }

            xmlWriter.WriteAttributeString("id", changesetItem.Id);
            xmlWriter.WriteAttributeString("type", changesetItem.ChangesetType);
            xmlWriter.WriteAttributeString("source", changesetItem.Source);
            if (!string.IsNullOrWhiteSpace(changesetItem.Directory))
                xmlWriter.WriteAttributeString("directory", changesetItem.Directory);
            if (!string.IsNullOrWhiteSpace(changesetItem.TemplateDirectory))
                xmlWriter.WriteAttributeString("templateDirectory", changesetItem.TemplateDirectory);
            if (!string.IsNullOrWhiteSpace(changesetItem.Message))
                xmlWriter.WriteAttributeString("message", changesetItem.Message);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Applies the same untouched-to-Removed rule as for changeset items. The directory and
        /// timestamp are always written because TryRead skips entries without a directory and needs
        /// a parsable timestamp. The three ext attributes are omitted only when they are null.
        /// </summary>
        private static void WriteExtensionItem(XmlWriter xmlWriter, ExtensionItem extensionItem)
        {
            xmlWriter.WriteStartElement("item");
            if (extensionItem.IsTouched)
                xmlWriter.WriteAttributeString("status", extensionItem.ItemStatus.ToString());
            else
            {
                extensionItem.ItemStatus = ItemStatus.Removed;
                xmlWriter.WriteAttributeString("status", ItemStatus.Removed.ToString());
            }

            xmlWriter.WriteAttributeString("id", extensionItem.Id);
            xmlWriter.WriteAttributeString("type", extensionItem.ItemType);
            xmlWriter.WriteAttributeString("directory", extensionItem.Directory);
            xmlWriter.WriteAttributeString("timestamp", extensionItem.Timestamp.ToString());
            if (extensionItem.ExtensionType != null)
                xmlWriter.WriteAttributeString("extType", extensionItem.ExtensionType);
            if (extensionItem.ExtensionName != null)
                xmlWriter.WriteAttributeString("extName", extensionItem.ExtensionName);
            if (extensionItem.ExtensionVersion != null)
                xmlWriter.WriteAttributeString("extVersion", extensionItem.ExtensionVersion);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// A mutable record for one changeset entry. IsTouched marks it as confirmed in the current
        /// pass and is set through the constructor.
        /// </summary>
        public class ChangesetItem
        {
            public ChangesetItem(bool isTouched)
            {
                IsTouched = isTouched;
            }

            public bool IsTouched;

            public ItemStatus ItemStatus;

            public string Id;

            public string Source;

            public string Directory;

            public string TemplateDirectory;

            public string Message;

            public string ChangesetType;

            public bool Retry;
        }

        /// <summary>
        /// A mutable record for one extension entry. Its fields map one-to-one onto the attributes
        /// written by WriteExtensionItem.
        /// </summary>
        public class ExtensionItem
        {
            public ExtensionItem(string id, ItemStatus itemStatus, string type, string directory, long timestamp, string extensionType, string extensionName, string extensionVersion, bool isTouched)
            {
                Id = id;
                ItemStatus = itemStatus;
                ItemType = type;
                Directory = directory;
                Timestamp = timestamp;
                ExtensionType = extensionType;
                ExtensionName = extensionName;
                ExtensionVersion = extensionVersion;
                IsTouched = isTouched;
            }

            public bool IsTouched;

            public string Id;

            public ItemStatus ItemStatus;

            public string ItemType;

            public string Directory;

            public long Timestamp;

            public string ExtensionType;
            public string ExtensionName;
            public string ExtensionVersion;
        }

        /// <summary>
        /// Members are written and parsed by name, so renaming one breaks the reading of existing
        /// files.
        /// </summary>
        public enum ItemStatus
        {
            Success,

            Error,

            Removed
        }

        /// <summary>
        /// Every directory built by AddExtension and AddOrUpdateItem starts with "./" followed by
        /// this name, independent of the rootDirectory value read from the file.
        /// </summary>
        public const string PreparationRootDirectoryName = "prep";

        public const string ChangesetTypeBuild = "build";

        public const string ChangesetTypeDev = "dev";

        public const string ChangesetTypeGlobal = "global";

        public const string ExtensionTypeDev = "dev";

        public const string ExtensionTypeGlobal = "global";

        private long zit;

        private long zv;

        private readonly string rootDirectory;

        private readonly List<ChangesetItem> items;
        private readonly List<ExtensionItem> extensions;
        /// <summary>
        /// Set by any explicit change and cleared only by ResetChangeTracking. HasChanges adds the
        /// untouched-entry check on top of it.
        /// </summary>
        private bool hasChanges;
    }
}
