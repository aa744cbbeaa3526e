/*
 * Tests the configuration engine from settings to typed values. A temporary application folder and
 * a mount folder are set up. The engine publishes a reference file naming its storage, and the
 * test writes a changeset into that storage. It then waits for a usable version and reads values
 * through a ConfigurationDeclaration. Further tests cover engine lookup per application, extension
 * variables taking application appointments, and semantic version ordering for both version types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LanneTra.Configuration;
using Xunit;
using InventoryVersion = LanneTra.Configuration.Inventory.SemanticVersion;
using SemanticVersion = LanneTra.Configuration.SemanticVersion;

namespace Tests.LanneTra
{
    public class ConfigurationEngineTests
    {
        /// <summary>
        /// Application-level values as the shell's configuration classes read them.
        /// </summary>
        private sealed class EngineTestConfiguration : ConfigurationDeclaration
        {
            /// <summary>
            /// Each value comes from the application configuration; GetValueOrDefault supplies the
            /// given default when the variable has no value.
            /// </summary>
            public EngineTestConfiguration(ConfigurationBuilder builder) : base(builder)
            {
                var config = builder.GetApplicationConfiguration();
                Title = config.GetVariable("Title").GetValueOrDefault("нет").Value;
                Retries = config.GetVariable("Retries").ParseInt().GetValueOrDefault(1).Value;
                Timeout = config.GetVariable("Timeout").ParseInt().GetValueOrDefault(1).Value;
                // "Missing" is declared nowhere, so the test expects the 7 given here.
                Missing = config.GetVariable("Missing").ParseInt().GetValueOrDefault(7).Value;
            }

            public string Title { get; }
            public int Retries { get; }
            public int Timeout { get; }
            public int Missing { get; }
        }

        [Fact]
        public void TheEngineReadsTheDeclarationAndTheStoreAndTakeGivesTypedValues()
        {
            // A fresh GUID-named root for each run, so runs never share folders.
            string root = Path.Combine(Path.GetTempPath(), "lannetra-engine-" + Guid.NewGuid().ToString("N"));
            string appDir = Path.Combine(root, "app");
            string mountDir = Path.Combine(root, "mount");
            Directory.CreateDirectory(appDir);
            Directory.CreateDirectory(mountDir);
            File.Copy(LanneTraTestData.Path("engine/application.dec.xml"), Path.Combine(appDir, "application.dec.xml"));
            // The mount file, found by walking up from the application folder, names the shared folder.
            File.WriteAllText(Path.Combine(root, ApplicationSettings.DefaultMountConfigurationFileName), "mount");

            // Error being null shows that the declaration file was read without problems.
            var settings = ApplicationSettings.CreateFromDeclaration(Path.Combine(appDir, "application.dec.xml"));
            Assert.Null(settings.Error);
            // Creating the engine starts it, and it writes the reference file on its own; the loop
            // below waits for that file.
            var engine = ConfigurationEngine.Create(settings);

            // The agent finds the application's storage through the reference file the engine
            // writes into the shared folder, and prepares a configuration version there.
            string refFile = null;
            // Polls up to 200 times at 100 ms, about 20 seconds in all.
            for (int i = 0; i < 200 && refFile == null; i++)
            {
                Thread.Sleep(100);
                refFile = Directory.GetFiles(mountDir, "*.ref").FirstOrDefault();
            }
            Assert.True(refFile != null, "no reference file: " + engine.LastInitializeException);
            // The reference file holds the storage folder path, trimmed of surrounding whitespace.
            string storage = File.ReadAllText(refFile).Trim();
            // The changeset folder gets an empty templates folder, the prepared variables and the
            // changeset description.
            string changeset = Path.Combine(storage, "changesets", "cs-1");
            Directory.CreateDirectory(Path.Combine(changeset, "templates"));
            File.Copy(LanneTraTestData.Path("engine/prepared.vars.xml"), Path.Combine(changeset, "prepared.vars.xml"));
            File.Copy(LanneTraTestData.Path("engine/changeset.xml"), Path.Combine(changeset, "changeset.xml"));

            // As the engine's own start does: wait until a version from the store is usable.
            long iteration = engine.StateIteration;
            ConfigurationVersionInfo version = null;
            // Up to 8 waits of at most 5000 ms; WaitChanges takes iteration by reference so that
            // each wait starts from the last state seen.
            for (int i = 0; i < 8 && !engine.TryGetLastVersion(out version, out _); i++)
                engine.WaitChanges(ref iteration, 5000);
            Assert.True(version != null, $"no version: {engine.LastInitializeException} {engine.LastRegularException}");

            // Values from the store, the declaration's value where the store has none, and the
            // reader's default for a variable declared nowhere.
            var config = ConfigurationDeclaration.Take<EngineTestConfiguration>(version);
            Assert.Equal("ЕКП тест", config.Title);
            // Retries defaults to 1 in the reader, so 5 can only come from the declaration or the
            // store.
            Assert.Equal(5, config.Retries);
            Assert.Equal(30, config.Timeout);
            // The value comes from the reader's default of 7.
            Assert.Equal(7, config.Missing);
        }

        [Fact]
        public void CreateHandsBackTheEngineOfTheGivenApplicationNotTheFirstOne()
        {
            // Another application's engine exists first, so a lookup that just returned the first
            // engine would fail the next checks.
            ConfigurationEngine.Create(NewSettings());
            var settings = NewSettings();
            Assert.True(ConfigurationEngine.Create(settings, null, out var engine));
            // A second Create for the same settings gives back the very same engine instance.
            Assert.Same(ConfigurationEngine.Create(settings), engine);
        }

        [Fact]
        public void AnExtensionVariableTakesTheApplicationAppointmentUnderItsOwnKey()
        {
            // The extension defines "Title"; the store appoints it for the application alone.
            var attributes = VariableKeyBuilder.Name("Title").ToVariableAttributes(new ConfigurationVariableAttributes.Builder());
            // Both keys below share these attributes and this application scope; only the area
            // differs.
            var application = ApplicationScope.Create("LanneTraTestApp", "1.0.0");
            var extensionArea = new ConfigurationArea(application, null, ExtensionScope.CreateScope("module", "Reports", "1.0.0"));
            // Defined in the area of the Reports module extension.
            var definition = new ConfigurationVariableDefinition(new VariableKey(extensionArea, attributes), attributes, "из модуля", true, "reports.dec.xml");
            // Appointed in the application's own area, with no extension scope.
            var appointment = new ConfigurationVariableAppointment(new VariableKey(new ConfigurationArea(application, null, null), attributes), attributes, "из хранилища", true, "prepared.vars.xml");

            var collections = ConfigurationData.DataCollection.Create(new Dictionary<ConfigurationArea, ConfigurationArea>(), null,
                new[] { definition }, Array.Empty<ConfigurationFileDefinition>(), new[] { appointment }, new ConfigurationVariablePreprocessorRegistry());

            // The collection for the extension area must exist and pick up the application
            // appointment.
            var extension = collections.Single(c => c.Area.Equals(extensionArea));
            Assert.Equal("из хранилища", extension.GetVariable("Title").GetValue().Value);
        }

        [Fact]
        public void AReleaseRanksAboveItsPreReleaseAndBuildMetadataTakesNoPartInOrder()
        {
            // Local helper that asserts the parse succeeded and casts the result.
            SemanticVersion Parse(string text) { Assert.True(SemanticVersion.TryParse(text, out var version)); return (SemanticVersion)version; }

            Assert.True(Parse("1.2.0-rc.1") < Parse("1.2.0"));
            // Numeric pre-release parts compare as numbers, so rc.2 is below rc.10 even though "2"
            // sorts after "1" as text.
            Assert.True(Parse("1.2.0-rc.2") < Parse("1.2.0-rc.10"));
            // Build metadata is ignored, so build.7 and build.12 compare equal.
            Assert.Equal(0, Parse("1.2.0+build.7").CompareTo(Parse("1.2.0+build.12")));
        }

        [Fact]
        public void AnInventoryReleaseRanksAboveItsPreRelease()
        {
            // The same rules for the inventory version type, built from major, minor, patch,
            // pre-release and build metadata.
            Assert.True(new InventoryVersion(1, 2, 0, "rc.1") < new InventoryVersion(1, 2, 0));
            Assert.True(new InventoryVersion(1, 2, 0, "rc.2") < new InventoryVersion(1, 2, 0, "rc.10"));
            Assert.Equal(0, new InventoryVersion(1, 2, 0, null, "build.7").CompareTo(new InventoryVersion(1, 2, 0, null, "build.12")));
        }

        private static ApplicationSettings NewSettings()
        {
            // A new GUID-named folder on each call, so each settings object stands for a separate
            // application.
            string appDir = Path.Combine(Path.GetTempPath(), "lannetra-engine-" + Guid.NewGuid().ToString("N"), "app");
            Directory.CreateDirectory(appDir);
            File.Copy(LanneTraTestData.Path("engine/application.dec.xml"), Path.Combine(appDir, "application.dec.xml"));
            return ApplicationSettings.CreateFromDeclaration(Path.Combine(appDir, "application.dec.xml"));
        }
    }
}
