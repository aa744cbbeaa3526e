/*
 * Reads a declaration XML file into shared root data: store and base paths, package source parts,
 * root settings and block includes. TryRead first validates the configuration element and its
 * format version, then reads the sources and asks the subclass for the root settings element and
 * its settings. It then collects block includes and finally runs the subclass's special reading.
 * Each failure returns false, most of them after a log entry and a critical alert, and any
 * exception is caught and reported on the parent log context.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration.Inventory
{
    internal abstract class RootDeclaration : IRootDeclaration
    {
        /// <summary>
        /// Collects critical alerts raised while reading, alongside the log messages.
        /// </summary>
        protected readonly AlertAggregator AlertAggregator;

        public readonly string FilePath;

        protected RootDeclaration(string filePath, AlertAggregator alertAggregator)
        {
            FilePath = filePath
                       ?? throw new ArgumentNullException(nameof(filePath));
            AlertAggregator = alertAggregator;
        }

        /// <summary>
        /// Корневой каталог исходников (относительный или абсолютный путь).
        /// </summary>
        public string StorePath { get; protected set; }

        /// <summary>
        /// База для относительных путей.
        /// </summary>
        public string BasePath { get; protected set; }

        public PackageSourceParts PackageSourceParts { get; private set; }

        /// <summary>
        /// Compared on the major part only during the format check.
        /// </summary>
        public static readonly SemanticVersion SupportedFormatVersion = new SemanticVersion(1, 0, 0);

        protected SettingsBase RootSettings;

        /// <summary>
        /// Stays null until a read gets past the root settings. After that it is an array, which is
        /// empty when there is no blocks element or when every include failed.
        /// </summary>
        public IncludeSetting[] BlockIncludes { get; private set; }

        public bool TryRead(ISharedConfigLogContext parentLogContext)
        {
            try
            {
                var filename = Path.GetFileName(FilePath);
                var log = parentLogContext.Derive($"Чтение декларации [{filename}]");

                // A missing file is logged as a warning but raised as a critical alert on the
                // aggregator.
                if (!File.Exists(FilePath))
                {
                    var message = $"Файл декларации [{FilePath}] не найден."; 
                    log.Warn(message);
                    AlertAggregator.Critical(message);
                    return false;
                }

                XDocument document;

                using (var stream = File.OpenRead(FilePath))
                {
                    document = XDocument.Load(stream);
                }

                var documentRootElement = document.Root;

                // A document without a root element fails with no log entry or alert.
                if (documentRootElement == null)
                    return false;

                // Must run before ReadSources, because it sets the BasePath from which every
                // SourcePart is built.
                if (!TryReadConfigurationElement(documentRootElement, log))
                {
                    var message = "Не удалось прочитать элемент configuration.";
                    log.Warn(message);
                    AlertAggregator.Critical(message);
                    return false;
                }

                var sourcesElement = document.Root.Element("sources");
                ReadSources(sourcesElement);

                // The subclass picks the settings element; if it fails, the settings, the includes
                // and the special reading are all skipped.
                if (!TryReadRootSettingsElement(document.Root, log, out var rootSettingsElement))
                    return false;

                if (!TryReadRootSettings(rootSettingsElement, log)) return false;

                ReadBlockIncludes(rootSettingsElement, log);

                return TryReadSpecial(document.Root, log);
            }
            catch (Exception)
            {
                // Any exception, including XML parse errors from XDocument.Load, is reported only
                // as an error message on the parent context; the exception object itself is not
                // logged.
                parentLogContext.Error($"Исключение при чтении файла декларации [{FilePath}].");
                return false;
            }
        }

        /// <summary>
        /// Follows the same sequence as the other overload but works on an already loaded document;
        /// the file at FilePath must still exist or the read fails.
        /// </summary>
        public bool TryRead(XDocument document, ISharedConfigLogContext parentLogContext)
        {
            try
            {
                var filename = Path.GetFileName(FilePath);
                var log = parentLogContext.Derive($"Чтение декларации [{filename}]");

                if (!File.Exists(FilePath))
                {
                    var message = $"Файл декларации [{FilePath}] не найден.";
                    log.Warn(message);
                    AlertAggregator.Critical(message);
                    return false;
                }

                XElement documentRootElement = document.Root;

                if (documentRootElement == null)
                    return false;
                
                if (!TryReadConfigurationElement(documentRootElement, log))
                {
                    var message = "Не удалось прочитать элемент configuration.";
                    log.Warn(message);
                    AlertAggregator.Critical(message);
                    return false;
                }

                var sourcesElement = document.Root.Element("sources");
                ReadSources(sourcesElement);

                if (!TryReadRootSettingsElement(document.Root, log, out var rootSettingsElement))
                    return false;

                if (!TryReadRootSettings(rootSettingsElement, log)) return false;

                ReadBlockIncludes(rootSettingsElement, log);

                return TryReadSpecial(document.Root, log);
            }
            catch (Exception)
            {
                parentLogContext.Error($"Исключение при чтении файла декларации [{FilePath}].");
                return false;
            }
        }

        private void ReadBlockIncludes(XElement rootSettingsElement, ISharedConfigLogContext log)
        {
            var list = new List<IncludeSetting>();
            
            var blocks = rootSettingsElement.Element("blocks");

            if (blocks != null)
            {
                var includes = blocks.Elements("include");

                foreach (var includeElement in includes)
                {
                    // A failed include is logged and skipped, so the remaining includes still load
                    // and the overall read does not fail.
                    if (!IncludeSetting.TryReadFromXml(includeElement, log, AlertAggregator, out IncludeSetting blockInclude))
                    {
                        var message = $"Ошибка чтения настройки включения блока приложения.";
                        log.Error(message);
                    }
                    else
                    {
                        list.Add(blockInclude);
                    }
                }
            }

            BlockIncludes = list.ToArray();
        }

        /// <summary>
        /// Called last in TryReadConfigurationElement, after the format check and path setup; its
        /// result becomes that method's result.
        /// </summary>
        protected abstract bool TryReadConfigurationElementSpecial(XElement configurationElement,
            ISharedConfigLogContext log);

        /// <summary>
        /// Runs last, after block includes are read; its result becomes the result of TryRead.
        /// </summary>
        protected abstract bool TryReadSpecial(XElement root, ISharedConfigLogContext log);

        /// <summary>
        /// Builds one SourcePart per source element from its to and from attributes, either of
        /// which may be null, relative to BasePath.
        /// </summary>
        private void ReadSources(XElement sourcesElement)
        {
            var list = new List<SourcePart>();
            
            if (sourcesElement != null)
            {
                var sources = sourcesElement.Elements("source");

                foreach (var sourceElement in sources)
                {
                    var to = sourceElement.Attribute("to")?.Value;
                    var from = sourceElement.Attribute("from")?.Value;
                    
                    var path = new SourcePart(BasePath, to, from);

                    list.Add(path);
                }
            }
            // Если информации по исходникам нет, добавляем ./.
            if (list.Count == 0)
            {
                // The default uses the platform separator for both target and source, for example
                // ./ on Unix and .\ on Windows.
                list.Add(new SourcePart(BasePath, $".{Path.DirectorySeparatorChar}", $".{Path.DirectorySeparatorChar}"));
            }
            
            // Replaced on every read, so a second TryRead does not accumulate parts from the
            // first.
            PackageSourceParts = new PackageSourceParts(FilePath, list.ToArray());
        }

        private bool TryReadConfigurationElement(XElement configurationElement, ISharedConfigLogContext log)
        {
            // Compares the local name only, so a configuration element in any namespace is
            // accepted.
            if (!configurationElement.Name.LocalName.Equals("configuration"))
            {
                log.Error($"Не ожидаемый тег [{configurationElement.Name.LocalName}], ожидался [configuration].");
                AlertAggregator.Critical("Неправильный формат документа.");
                return false;
            }

            var format = configurationElement.Attribute("format")?.Value;

            if (format == null)
            {
                var message = "Не задан формат документа.";
                log.Error(message);
                AlertAggregator.Critical(message);
                return false;
            }

            if (!SemanticVersion.TryParse(format, out var v))
            {
                var message = $"Не удалось выполнить разбор версии формата документа: [{format}].";
                log.Error(message);
                AlertAggregator.Critical(message);
                return false;
            }

            // Only the major part must match: format 1.7.3 passes, while 2.0.0 fails with a
            // critical alert.
            if (SupportedFormatVersion.Major != v.Major)
            {
                var message = $"Не поддерживаемая версия документа: [{v}] != [{SupportedFormatVersion}].";
                log.Error(message);
                AlertAggregator.Critical(message);
                return false;
            }

            // Path.GetDirectoryName returns null for a root path, which fails without a message.
            // Otherwise both paths start as the file's directory, and subclasses can reassign them
            // through the protected setters.
            var basePath = Path.GetDirectoryName(FilePath);

            if (basePath == null)
                return false;

            StorePath = basePath;
            BasePath = basePath;

            return TryReadConfigurationElementSpecial(configurationElement, log);
        }

        protected abstract bool TryReadRootSettingsElement(XElement documentRootElement, ISharedConfigLogContext log,
            out XElement rootSettingsElement);

        protected abstract bool TryReadRootSettings(XElement rootSettingsElement, ISharedConfigLogContext log);
    }
}
