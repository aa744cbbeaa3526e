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
    [LogicalCatalogGroupBaseItem("EnvironmentParts002a", LogicalCatalogGroupItemPolicy.AllDerivedConstructable, CatalogPurposeMask.Mobile)]
    public interface IEnvironmentPart002a : IComposablePart
    {
    }

    public sealed class JournalPart002a : IEnvironmentPart002a
    {
        public static readonly List<string> Journal = new List<string>();
        private readonly IServiceCollection services;

        public JournalPart002a(IServiceCollection services)
        {
            this.services = services;
        }

        public void Compose()
        {
            Journal.Add("compose");
            this.services.Add<IClock002a>(new FixedClock002a());
        }

        public void Dispose()
        {
            Journal.Add("dispose");
        }
    }

    /// <summary>
    /// Subsystem environments as 005 SubsystemManagerService creates, initializes and tears them down.
    /// </summary>
    public class Environment002aTests
    {
        [Fact]
        public void AnEnvironmentComposesItsCatalogPartsIntoItsOwnServices()
        {
            var root = new RootServiceCollection();
            root.Add<ICatalogService>(new AssemblyCatalogService(new[] { typeof(Environment002aTests).Assembly }));
            var phantom = EnvironmentShell.Create(root, "SubsystemFantomEnvi_Test", EnvironmentShell.EmptyEnviAddress);
            phantom.Initialize(NullProfilingEntry.NullEntry);
            phantom.Activate(NullProfilingEntry.NullEntry);

            const string address = "logicalCatalog://LocalCatalog/Tests/EnvironmentParts002a";
            var environment = EnvironmentShell.Create(phantom.ServiceCollection, address, CatalogAddress.Parse(address, false));
            JournalPart002a.Journal.Clear();
            environment.Initialize(NullProfilingEntry.NullEntry);
            environment.Activate(NullProfilingEntry.NullEntry);

            Assert.Equal(new[] { "compose" }, JournalPart002a.Journal);
            Assert.True(environment.ServiceCollection.Contains<IClock002a>());
            Assert.False(phantom.ServiceCollection.Contains<IClock002a>());
            Assert.True(environment.ServiceCollection.Contains<ICatalogService>());

            Assert.True(environment.TryDeactivate(NullProfilingEntry.NullEntry, out _));
            Assert.True(environment.TryDeinitialize(NullProfilingEntry.NullEntry, out _));
            environment.Dispose();
            Assert.Equal(new[] { "compose", "dispose" }, JournalPart002a.Journal);
            Assert.Throws<ObjectDisposedException>(() => environment.Initialize(NullProfilingEntry.NullEntry));
        }

        [Fact]
        public void AnAddressedEnvironmentNeedsACatalog()
        {
            var environment = EnvironmentShell.Create(new RootServiceCollection(), "Orphan", CatalogAddress.Parse("logicalCatalog://LocalCatalog/Tests/EnvironmentParts002a"));

            var ex = Assert.Throws<InvalidOperationException>(() => environment.Initialize(NullProfilingEntry.NullEntry));
            Assert.Contains("Orphan", ex.Message);
        }
    }
}
