/*
 * Reads prepared configuration versions from the storage folder's changesets directory. Refresh
 * builds a fingerprint from each version's descriptor and variables file, parses each
 * changeset.xml into PreparedConfigurationData together with variable appointments read from
 * prepared.vars.xml, and returns them as ConfigurationRegisterData. The fingerprint and the update
 * time are kept between calls on the same instance, and the time moves only when the fingerprint
 * changes. A version whose files cannot be read is reported as an error message and skipped,
 * without stopping the others.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace LanneTra.Configuration
{
    /// <summary>
    ///     Читает версии конфигурации, подготовленные агентом в хранилище приложения: каждая версия - каталог
    ///     &lt;хранилище&gt;/changesets/&lt;id&gt; с описанием changeset.xml
    ///     (&lt;changeset id version status source-type source timestamp c-numbers/&gt;), подготовленными
    ///     переменными prepared.vars.xml и шаблонами в templates.
    /// </summary>
    internal sealed class ConfigurationDataLoader
    {
        internal const string ChangesetsDirectoryName = "changesets";
        internal const string ChangesetFileName = "changeset.xml";
        internal const string PreparedVarsFileName = "prepared.vars.xml";
        internal const string TemplatesDirectoryName = "templates";

        private readonly ApplicationScope applicationScope;
        /// <summary>
        /// Stays null until a call gets past the "no data" check; after that, Refresh keeps
        /// returning true even when the changesets directory is empty.
        /// </summary>
        private string lastHash;
        private DateTime lastUpdateTime;

        public ConfigurationDataLoader(ApplicationScope applicationScope)
        {
            this.applicationScope = applicationScope ?? throw new ArgumentNullException(nameof(applicationScope));
        }

        /// <summary>
        ///     Версии хранилища; false - пока агент не подготовил ни одной версии.
        /// </summary>
        public bool Refresh(ApplicationContext applicationContext, IReadOnlyList<ConfigurationScope> scopes, out ConfigurationRegisterData data)
        {
            data = null;
            // No storage folder: returns false and leaves data null.
            var storage = applicationContext.StorageDirectoryInfo;
            if (storage == null || !storage.Exists)
                return false;

            var root = new DirectoryInfo(Path.Combine(storage.FullName, ChangesetsDirectoryName));
            // Sorted case-insensitively by name so that the fingerprint and the changeset order do
            // not depend on file system enumeration order; this is string order, so "10" comes
            // before "9".
            var directories = root.Exists
                ? root.GetDirectories().OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase).ToArray()
                : Array.Empty<DirectoryInfo>();

            // Each version contributes "path|ticks:length;" for changeset.xml and for
            // prepared.vars.xml, or "path|-;" when a file is missing. Files under templates are
            // not included, so a change there alone leaves the fingerprint the same.
            var fingerprint = new StringBuilder();
            foreach (var directory in directories)
            {
                foreach (var name in new[] { ChangesetFileName, PreparedVarsFileName })
                {
                    var file = new FileInfo(Path.Combine(directory.FullName, name));
                    fingerprint.Append(file.FullName).Append('|')
                        .Append(file.Exists ? file.LastWriteTimeUtc.Ticks.ToString(CultureInfo.InvariantCulture) + ":" + file.Length : "-").Append(';');
                }
            }
            string hash = fingerprint.ToString();

            var changesets = new List<PreparedConfigurationData>();
            var errors = new List<string>();
            long lastVersion = 0;
            foreach (var directory in directories)
            {
                var descriptor = Path.Combine(directory.FullName, ChangesetFileName);
                // A directory without a descriptor is skipped without an error, though its missing
                // files still appear in the fingerprint.
                if (!File.Exists(descriptor))
                    continue;
                try
                {
                    // A document without a root element is turned into InvalidDataException, which
                    // the filter below catches.
                    var element = XDocument.Load(descriptor).Root
                                  ?? throw new InvalidDataException("Нет корневого элемента.");
                    // Only version is required: id falls back to the directory name and status to
                    // "Success".
                    string id = (string)element.Attribute("id") ?? directory.Name;
                    long version = long.Parse((string)element.Attribute("version") ?? throw new InvalidDataException("Не задан атрибут version."), CultureInfo.InvariantCulture);
                    string status = (string)element.Attribute("status") ?? "Success";
                    // A missing or unknown source-type, compared without regard to case, falls
                    // back to Global.
                    var sourceType = Enum.TryParse((string)element.Attribute("source-type"), true, out ConfigurationSourceType parsed)
                        ? parsed
                        : ConfigurationSourceType.Global;
                    // Without a valid timestamp, the descriptor's last write time is used in
                    // Windows file time (UTC) form.
                    long timestamp = long.TryParse((string)element.Attribute("timestamp"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var t)
                        ? t
                        : File.GetLastWriteTimeUtc(descriptor).ToFileTimeUtc();
                    // For example "5, 7;9" gives [5, 7, 9] and a missing attribute gives
                    // [version]; a non-numeric entry throws FormatException, which skips the whole
                    // version.
                    var cNumbers = ((string)element.Attribute("c-numbers") ?? string.Empty)
                        .Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(n => long.Parse(n, CultureInfo.InvariantCulture))
                        .DefaultIfEmpty(version)
                        .ToArray();
                    // The appointments are loaded before the version is added, so a parse failure
                    // in prepared.vars.xml leaves this version out. The source attribute falls
                    // back to the directory path.
                    changesets.Add(new PreparedConfigurationData(
                        applicationScope,
                        id,
                        new FileInfo(Path.Combine(directory.FullName, PreparedVarsFileName)),
                        version,
                        cNumbers,
                        status,
                        sourceType,
                        LoadAppointments(Path.Combine(directory.FullName, PreparedVarsFileName), scopes),
                        timestamp,
                        directory.FullName,
                        Path.Combine(directory.FullName, TemplatesDirectoryName),
                        (string)element.Attribute("source") ?? directory.FullName));
                    // Highest version among the versions read successfully; 0 when none were read.
                    if (version > lastVersion)
                        lastVersion = version;
                }
                catch (Exception ex) when (ex is IOException || ex is FormatException || ex is OverflowException || ex is InvalidDataException || ex is System.Xml.XmlException)
                {
                    // Only IO, format, overflow, invalid-data and XML errors are collected here;
                    // any other exception propagates out of Refresh.
                    errors.Add($"Не удалось прочитать описание версии конфигурации [{descriptor}]: {ex.Message}");
                }
            }

            // Пока агент не подготовил ни одной версии, данных нет.
            if (lastHash == null && changesets.Count == 0 && errors.Count == 0)
                return false;

            // Время и отпечаток подготовки меняются только вместе с файлами версий: по ним композиция
            // версий отличает новые данные от уже применённых.
            if (!string.Equals(hash, lastHash, StringComparison.Ordinal))
            {
                // Changes only when the fingerprint differs from the previous call, including the
                // first call that returns data.
                lastHash = hash;
                lastUpdateTime = DateTime.UtcNow;
            }
            // Data is returned on every successful call, even when unchanged; the extension list
            // is always empty here.
            data = new ConfigurationRegisterData(0, 0, lastVersion, new List<RegisterExtensionData>(), changesets, errors, lastUpdateTime, lastHash);
            return true;
        }

        /// <summary>
        ///     Значения переменных версии из prepared.vars.xml (&lt;variables format="1.0"&gt;&lt;var name=...&gt;значение&lt;/var&gt;):
        ///     область переменной задают атрибуты пространств application (n, v), block (n, v) и extension (t, n, v);
        ///     без них переменная относится к приложению. Переменные другого приложения и неизвестных блоков пропускаются.
        /// </summary>
        private IReadOnlyList<ConfigurationVariableAppointment> LoadAppointments(string path, IReadOnlyList<ConfigurationScope> scopes)
        {
            // A missing variables file gives no appointments and no error.
            var appointments = new List<ConfigurationVariableAppointment>();
            if (!File.Exists(path))
                return appointments;
            var root = XDocument.Load(path).Root;
            // The root may itself be <variables> (name compared case-insensitively) or contain it
            // as a direct child; the child lookup is case-sensitive and has no namespace.
            var variables = root == null ? null
                : string.Equals(root.Name.LocalName, "variables", StringComparison.OrdinalIgnoreCase) ? root : root.Element("variables");
            if (variables == null)
                throw new InvalidDataException($"В файле [{path}] не найден элемент <variables>.");
            var builder = new ConfigurationVariableAttributes.Builder();
            // Only direct "var" children without a namespace are read; one builder is reused for
            // every element.
            foreach (var element in variables.Elements("var"))
            {
                var attributes = ConfigurationLoaderTool.LoadVariableAttributes(element, builder);
                // Variables without a name are ignored.
                if (string.IsNullOrEmpty(attributes.Name))
                    continue;
                string appName = attributes.GetValueOrDefault(ConfigurationNamespace.Application, "n");
                string appVersion = attributes.GetValueOrDefault(ConfigurationNamespace.Application, "v");
                // An empty application name or version matches any application; a non-empty one
                // must equal this application's value exactly.
                if (!string.IsNullOrEmpty(appName) && !string.Equals(appName, applicationScope.Name, StringComparison.Ordinal)) continue;
                if (!string.IsNullOrEmpty(appVersion) && !string.Equals(appVersion, applicationScope.Version, StringComparison.Ordinal)) continue;
                string blockName = attributes.GetValueOrDefault(ConfigurationNamespace.Block, "n");
                string blockVersion = attributes.GetValueOrDefault(ConfigurationNamespace.Block, "v");
                string extensionTag = attributes.GetValueOrDefault(ConfigurationNamespace.Extension, "t");
                string extensionName = attributes.GetValueOrDefault(ConfigurationNamespace.Extension, "n");
                string extensionVersion = attributes.GetValueOrDefault(ConfigurationNamespace.Extension, "v");
                // The extension tag and name must be both present or both absent; a variable with
                // only one of them is skipped. A missing extension version becomes "0.0.0".
                if (string.IsNullOrEmpty(extensionTag) != string.IsNullOrEmpty(extensionName))
                    continue;
                ExtensionScope extension = string.IsNullOrEmpty(extensionTag)
                    ? null
                    : ExtensionScope.CreateScope(extensionTag, extensionName, string.IsNullOrEmpty(extensionVersion) ? "0.0.0" : extensionVersion);
                // <var name="x"/> gives a null value with the has-value flag false, while <var
                // name="x"></var> gives "" with the flag true.
                string value = element.IsEmpty ? null : element.Value;
                // Without a block name there is one pass with a null block, meaning application
                // level. With a block name, each matching block in scopes gets an appointment, the
                // version filter applying only when given; if no block matches, the variable
                // produces nothing.
                IEnumerable<BlockScope> blocks = string.IsNullOrEmpty(blockName)
                    ? new BlockScope[] { null }
                    : scopes.OfType<BlockScope>().Where(b => string.Equals(b.Name, blockName, StringComparison.Ordinal)
                                                             && (string.IsNullOrEmpty(blockVersion) || string.Equals(b.Version, blockVersion, StringComparison.Ordinal)));
                foreach (var block in blocks)
                {
                    // A variable whose key the context cannot resolve for this area is dropped
                    // silently.
                    if (ConfigurationContext.Global.TryGetVariableKey(new ConfigurationArea(applicationScope, block, extension), attributes, out var key))
                        appointments.Add(new ConfigurationVariableAppointment(key, attributes, value, !element.IsEmpty, path));
                }
            }
            return appointments;
        }
    }
}
