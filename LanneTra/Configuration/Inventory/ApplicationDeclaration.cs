/*
 * Loads an application configuration XML file by overriding the RootDeclaration read hooks. It
 * resolves the base-path and store-path attributes against the file's own directory, reads an
 * optional package element, and finds the application element, whose contents
 * SettingsReaderUtility2 parses as Application settings. If base-path is missing or blank, it
 * deletes the configuration file and the store directory, raises a critical alert and reports
 * failure. GetCanProceed then reports whether BasePath ended up set.
 */
using System.IO;
using System.Xml.Linq;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ApplicationDeclaration : RootDeclaration
    {
        public ApplicationDeclaration(string filePath, AlertAggregator alertAggregator)
            : base(filePath, alertAggregator)
        {
        }

        public PackageSettings PackageSettings { get; private set; }

        public ApplicationSettings ApplicationSettings => RootSettings as ApplicationSettings;

        /// <summary>
        /// Only a non-blank BasePath counts, which the configuration-element hook requires before
        /// it returns true.
        /// </summary>
        public bool GetCanProceed() => !string.IsNullOrWhiteSpace(BasePath);

        /// <summary>
        /// Yields Name_Version, e.g. Shop and 1.2 give "Shop_1.2"; it needs ApplicationSettings to
        /// be non-null, that is, a successful settings read.
        /// </summary>
        public string GetApplicationNameAndVersion() => $"{ApplicationSettings.Name}_{ApplicationSettings.Version}";

        protected override bool TryReadConfigurationElementSpecial(XElement configurationElement, ISharedConfigLogContext log)
        {
            // GetDirectoryName returns null for a root path, so the read stops before any
            // attribute is taken.
            string binDirectoryPath = Path.GetDirectoryName(FilePath);
            if (binDirectoryPath == null)
                return false;

            BasePath = configurationElement.Attribute("base-path")?.Value;
            // A relative value is combined with the configuration file's directory and normalised,
            // e.g. C:\app\bin\app.config with "..\data" gives C:\app\data; rooted values stay as
            // written.
            if (!string.IsNullOrWhiteSpace(BasePath) && !Path.IsPathRooted(BasePath))
            {
                BasePath = Path.GetFullPath(Path.Combine(binDirectoryPath, BasePath));
            }

            // StorePath is resolved before the base-path check so that the delete below works on
            // the full path.
            StorePath = configurationElement.Attribute("store-path")?.Value;
            if (!string.IsNullOrWhiteSpace(StorePath) && !Path.IsPathRooted(StorePath))
            {
                StorePath = Path.GetFullPath(Path.Combine(binDirectoryPath, StorePath));
            }

            // Without base-path the configuration file is deleted unconditionally, and the store
            // directory is deleted recursively only if it is set and exists.
            if (string.IsNullOrWhiteSpace(BasePath))
            {
                log.Info($"Атрибут base-path не задан. Удаляем [{FilePath}] и [{StorePath}].");

                File.Delete(FilePath);
                if (!string.IsNullOrWhiteSpace(StorePath) && Directory.Exists(StorePath))
                {
                    Directory.Delete(StorePath, true);
                }

                AlertAggregator.Critical("Конфигурация приложения удалена");

                return false;
            }

            return true;
        }

        protected override bool TryReadSpecial(XElement root, ISharedConfigLogContext log)
        {
            // The package element is optional; when it is absent, a default PackageSettings is
            // used, so the property is non-null after this hook, though name and version may be
            // null.
            var packageElement = root.Element("package");
            if (packageElement != null)
            {
                var name = packageElement.Attribute("name")?.Value;
                var version = packageElement.Attribute("version")?.Value;

                PackageSettings = new PackageSettings(name, version);
            }
            else
            {
                PackageSettings = new PackageSettings();
            }

            return true;
        }

        protected override bool TryReadRootSettingsElement(XElement documentRootElement, ISharedConfigLogContext log, out XElement rootSettingsElement)
        {
            // A missing application element is both logged and raised as a critical alert.
            rootSettingsElement = documentRootElement.Element("application");
            if (rootSettingsElement == null)
            {
                var message = "Не найден элемент application.";

                log.Error(message);

                AlertAggregator.Critical(message);

                return false;
            }

            return true;
        }

        protected override bool TryReadRootSettings(XElement rootSettingsElement, ISharedConfigLogContext log)
        {
            var readerUtil = new SettingsReaderUtility2(FilePath, rootSettingsElement, SettingKind.Application,
                AlertAggregator, log);

            if (readerUtil.TryRead())
            {
                // RootSettings is assigned only on success; ApplicationSettings casts it with as,
                // giving null if the read failed or the type differs.
                RootSettings = readerUtil.Setting;

                return true;
            }

            return false;
        }
    }
}
