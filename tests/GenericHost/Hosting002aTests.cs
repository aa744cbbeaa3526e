using System;
using LorreNor.Factory;
using LorreNor.GenericHost;
using LorreNor.Shared;
using Xunit;

namespace Tests.GenericHost
{
    public interface IClock002a
    {
        DateTime Now { get; }
    }

    public sealed class FixedClock002a : IClock002a
    {
        public DateTime Now => new DateTime(2020, 1, 2);
    }

    public interface IReport002a
    {
        string Title { get; }
    }

    public sealed class ClockReport002a : IReport002a
    {
        private readonly IClock002a clock;

        public ClockReport002a(IClock002a clock)
        {
            this.clock = clock;
        }

        public string Title => "Report " + this.clock.Now.ToString("yyyy-MM-dd");
    }

    public interface INeedsArgument002a
    {
    }

    public sealed class NeedsArgument002a : INeedsArgument002a
    {
        public NeedsArgument002a(string name)
        {
        }
    }

    // Found by FactoryService.Default in this assembly, as the platform's *PublishTypeFactories catalogs are.
    internal sealed class Test002aPublishTypeFactories : TypeCatalogBase
    {
        public Test002aPublishTypeFactories()
            : base("", GroupAspect.Primary, new TypeFactory[]
            {
                new TypeFactory<IClock002a, FixedClock002a>(),
                new TypeFactory<INeedsArgument002a, NeedsArgument002a>(),
            })
        {
        }
    }

    /// <summary>
    /// The root service collection a host hands to the shell, the hosting request it polls, and the type factory.
    /// </summary>
    public class Hosting002aTests
    {
        [Fact]
        public void TheShellFindsTheHostingServiceThroughTheRootPublisher()
        {
            IServiceProvider rootProvider = new RootServiceCollection();
            var root = (IServiceCollection)rootProvider;
            root.Add<IHostingService>(new HostingService());

            // As SmartClientApplication.AddServices does.
            var hosting = GenericHostHelpers.GetRootPublisher((IReadOnlyServiceCollection)root).GetService<IHostingService>();
            hosting.SendRequest(new HostingRequest(HostingOperation.Finish, "SsoTokenLost"));

            Assert.True(hosting.TryToGetActualRequest(out var request));
            Assert.Equal(HostingOperation.Finish, request.Operation);
            Assert.Equal("SsoTokenLost", request.Reason);
            Assert.False(hosting.TryToGetActualRequest(out _));
        }

        [Fact]
        public void OnDemandServicesAreBuiltOnceFromWhatTheCollectionHolds()
        {
            var root = new RootServiceCollection();
            root.Add<IClock002a>(new FixedClock002a());
            var child = root.CreateChildServiceCollection();
            child.AddOnDemand<ClockReport002a, IReport002a>();

            var report = child.Get<IReport002a>();

            Assert.Equal("Report 2020-01-02", report.Title);
            Assert.Same(report, child.Get<IReport002a>());
            Assert.False(root.Contains<IReport002a>());
            Assert.Throws<ServiceNotFoundException>(() => root.Get<IReport002a>());
            Assert.Throws<ArgumentException>(() => root.Add<IClock002a>(new FixedClock002a()));
        }

        [Fact]
        public void TheDefaultFactoryServiceBuildsPublishedTypes()
        {
            var clock = FactoryServiceHelpers.CreateInstance<IClock002a>(FactoryService.Default);
            Assert.IsType<FixedClock002a>(clock);

            Assert.Null(FactoryServiceHelpers.CreateInstance<IDisposable002a>(FactoryService.Default));
        }

        [Fact]
        public void ATypeTheFactoryCannotBuildIsAnInvalidOperation()
        {
            var ex = Assert.Throws<InvalidOperationException>(() => FactoryServiceHelpers.CreateInstance<INeedsArgument002a>(FactoryService.Default));
            Assert.Contains(typeof(NeedsArgument002a).FullName, ex.Message);

            Assert.NotNull(FactoryServiceHelpers.CreateInstance<INeedsArgument002a>(FactoryService.Default, "name"));
        }
    }

    public interface IDisposable002a
    {
    }
}
