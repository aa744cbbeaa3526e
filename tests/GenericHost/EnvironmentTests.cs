/*
 * Checks how environment shells compose catalog parts into their own service collection. A
 * catalog-group interface marks the parts. JournalPart logs compose and dispose into a shared
 * static list and adds a clock to the services it was given. A phantom environment over a root
 * holding a catalog service is the parent, and a child environment addressed at the group composes
 * the part. The lifecycle runs Create, Initialize, Activate, TryDeactivate, TryDeinitialize and
 * Dispose.
 */
using System;
using System.Collections.Generic;
using LorreNor.Catalog;
using LorreNor.CompositeEnvironment;
using LorreNor.GenericHost;
using LorreNor.Instrumentation;
using LorreNor.Shared;
using Xunit;

namespace Tests.GenericHost
{
    /// <summary>
    /// Puts every constructable implementation under group "EnvironmentParts002a", the last segment
    /// of the address the child environment is given.
    /// </summary>
    [LogicalCatalogGroupBaseItem("EnvironmentParts002a", LogicalCatalogGroupItemPolicy.AllDerivedConstructable, CatalogPurposeMask.Mobile)]
    public interface IEnvironmentPart : IComposablePart
    {
    }

    public sealed class JournalPart : IEnvironmentPart
    {
        /// <summary>
        /// Static and shared across instances, so a test clears it before initializing to count
        /// only its own entries.
        /// </summary>
        public static readonly List<string> Journal = new List<string>();
        private readonly IServiceCollection services;

        public JournalPart(IServiceCollection services)
        {
            this.services = services;
        }

        public void Compose()
        {
            Journal.Add("compose");
            // The clock goes into the collection handed to the constructor, which the checks show
            // to be the child environment's own.
            this.services.Add<IClock>(new FixedClock());
        }

        public void Dispose()
        {
            Journal.Add("dispose");
        }
    }

    /// <summary>
    /// Subsystem environments as the shell's SubsystemManagerService creates, initializes and tears them down.
    /// </summary>
    public class EnvironmentTests
    {
        [Fact]
        public void AnEnvironmentComposesItsCatalogPartsIntoItsOwnServices()
        {
            var root = new RootServiceCollection();
            // The catalog scans this test assembly, so JournalPart is found under the group.
            root.Add<ICatalogService>(new AssemblyCatalogService(new[] { typeof(EnvironmentTests).Assembly }));
            var phantom = EnvironmentShell.Create(root, "SubsystemFantomEnvi_Test", EnvironmentShell.EmptyEnviAddress);
            phantom.Initialize(NullProfilingEntry.NullEntry);
            phantom.Activate(NullProfilingEntry.NullEntry);

            const string address = "logicalCatalog://LocalCatalog/Tests/EnvironmentParts002a";
            // The child is built over the phantom's collection, which is why the parent's catalog
            // service is visible in it.
            var environment = EnvironmentShell.Create(phantom.ServiceCollection, address, CatalogAddress.Parse(address, false));
            JournalPart.Journal.Clear();
            environment.Initialize(NullProfilingEntry.NullEntry);
            environment.Activate(NullProfilingEntry.NullEntry);

            // The part was composed once by the time Activate returned.
            Assert.Equal(new[] { "compose" }, JournalPart.Journal);
            Assert.True(environment.ServiceCollection.Contains<IClock>());
            Assert.False(phantom.ServiceCollection.Contains<IClock>());
            Assert.True(environment.ServiceCollection.Contains<ICatalogService>());

            Assert.True(environment.TryDeactivate(NullProfilingEntry.NullEntry, out _));
            Assert.True(environment.TryDeinitialize(NullProfilingEntry.NullEntry, out _));
            environment.Dispose();
            // Deactivating and deinitializing do not dispose the part; only Dispose adds
            // "dispose".
            Assert.Equal(new[] { "compose", "dispose" }, JournalPart.Journal);
            Assert.Throws<ObjectDisposedException>(() => environment.Initialize(NullProfilingEntry.NullEntry));
        }

        [Fact]
        public void AnAddressedEnvironmentNeedsACatalog()
        {
            var environment = EnvironmentShell.Create(new RootServiceCollection(), "Orphan", CatalogAddress.Parse("logicalCatalog://LocalCatalog/Tests/EnvironmentParts002a"));

            // With no catalog service in the collection, the address cannot be resolved, and the
            // error names the environment "Orphan".
            var ex = Assert.Throws<InvalidOperationException>(() => environment.Initialize(NullProfilingEntry.NullEntry));
            Assert.Contains("Orphan", ex.Message);
        }
    }
}
