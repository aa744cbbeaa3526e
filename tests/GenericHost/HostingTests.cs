/*
 * Checks the root service collection, the hosting service's request queue and the default factory
 * service, using small service types defined here. ClockReport takes an IClock in its constructor,
 * which lets the on-demand build be seen resolving from the collection. NeedsArgument has only a
 * constructor that needs a string, which drives the factory's failure path.
 * TestPublishTypeFactories maps IClock and INeedsArgument to the classes the factory builds;
 * IUnpublished has no mapping.
 */
using System;
using LorreNor.Factory;
using LorreNor.GenericHost;
using LorreNor.Shared;
using Xunit;

namespace Tests.GenericHost
{
    public interface IClock
    {
        DateTime Now { get; }
    }

    public sealed class FixedClock : IClock
    {
        /// <summary>
        /// A fixed date makes the report title predictable.
        /// </summary>
        public DateTime Now => new DateTime(2020, 1, 2);
    }

    public interface IReport
    {
        string Title { get; }
    }

    public sealed class ClockReport : IReport
    {
        private readonly IClock clock;

        public ClockReport(IClock clock)
        {
            this.clock = clock;
        }

        /// <summary>
        /// Formats as yyyy-MM-dd, so the fixed clock gives "Report 2020-01-02".
        /// </summary>
        public string Title => "Report " + this.clock.Now.ToString("yyyy-MM-dd");
    }

    public interface INeedsArgument
    {
    }

    public sealed class NeedsArgument : INeedsArgument
    {
        public NeedsArgument(string name)
        {
        }
    }

    // Found by FactoryService.Default in this assembly, as the platform's *PublishTypeFactories catalogs are.
    internal sealed class TestPublishTypeFactories : TypeCatalogBase
    {
        /// <summary>
        /// Lists the interface-to-class pairs this catalog publishes.
        /// </summary>
        public TestPublishTypeFactories()
            : base("", GroupAspect.Primary, new TypeFactory[]
            {
                new TypeFactory<IClock, FixedClock>(),
                new TypeFactory<INeedsArgument, NeedsArgument>(),
            })
        {
        }
    }

    /// <summary>
    /// The root service collection a host hands to the shell, the hosting request it polls, and the type factory.
    /// </summary>
    public class HostingTests
    {
        [Fact]
        public void TheShellFindsTheHostingServiceThroughTheRootPublisher()
        {
            // RootServiceCollection serves as both provider and collection; the hosting service is
            // added through the collection view.
            IServiceProvider rootProvider = new RootServiceCollection();
            var root = (IServiceCollection)rootProvider;
            root.Add<IHostingService>(new HostingService());

            // As SmartClientApplication.AddServices does.
            var hosting = GenericHostHelpers.GetRootPublisher(root).GetService<IHostingService>();
            hosting.SendRequest(new HostingRequest(HostingOperation.Finish, "SsoTokenLost"));

            // The queued request is returned once; the second call finds none and returns false.
            Assert.True(hosting.TryToGetActualRequest(out var request));
            Assert.Equal(HostingOperation.Finish, request.Operation);
            Assert.Equal("SsoTokenLost", request.Reason);
            Assert.False(hosting.TryToGetActualRequest(out _));
        }

        [Fact]
        public void OnDemandServicesAreBuiltOnceFromWhatTheCollectionHolds()
        {
            var root = new RootServiceCollection();
            root.Add<IClock>(new FixedClock());
            var child = root.CreateChildServiceCollection();
            // ClockReport is built only on the first Get, with its IClock taken from the root
            // through the child.
            child.AddOnDemand<ClockReport, IReport>();

            var report = child.Get<IReport>();

            Assert.Equal("Report 2020-01-02", report.Title);
            // Later Gets return the instance built first.
            Assert.Same(report, child.Get<IReport>());
            Assert.False(root.Contains<IReport>());
            // A registration in the child is not visible from the root, and asking the root for it
            // throws ServiceNotFoundException.
            Assert.Throws<ServiceNotFoundException>(() => root.Get<IReport>());
            // A second registration of the same service type throws ArgumentException.
            Assert.Throws<ArgumentException>(() => root.Add<IClock>(new FixedClock()));
        }

        [Fact]
        public void TheDefaultFactoryServiceBuildsPublishedTypes()
        {
            var clock = FactoryServiceHelpers.CreateInstance<IClock>(FactoryService.Default);
            Assert.IsType<FixedClock>(clock);

            // A type no catalog publishes gives null instead of throwing.
            Assert.Null(FactoryServiceHelpers.CreateInstance<IUnpublished>(FactoryService.Default));
        }

        [Fact]
        public void ATypeTheFactoryCannotBuildIsAnInvalidOperation()
        {
            // Without an argument, NeedsArgument has no usable constructor; the error names the
            // concrete type.
            var ex = Assert.Throws<InvalidOperationException>(() => FactoryServiceHelpers.CreateInstance<INeedsArgument>(FactoryService.Default));
            Assert.Contains(typeof(NeedsArgument).FullName, ex.Message);

            // Passing one string matches the constructor, and an instance is built.
            Assert.NotNull(FactoryServiceHelpers.CreateInstance<INeedsArgument>(FactoryService.Default, "name"));
        }
    }

    public interface IUnpublished
    {
    }
}
