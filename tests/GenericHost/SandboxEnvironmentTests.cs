/*
 * Checks that a sandbox temporary environment's public services let collections built over them
 * find the sandbox domain and the parent's services.
 */
using System;
using LorreNor.GenericHost;
using LorreNor.Instrumentation;
using LorreNor.Shared;
using Xunit;

namespace Tests.GenericHost
{
    public class SandboxEnvironmentTests
    {
        [Fact]
        public void ServicesBuiltOverASandboxEnvironmentFindItsDomainAndTheParentServices()
        {
            var rootServices = new RootServiceCollection();
            var instrumentation = new InstrumentationService();
            rootServices.Add<IInstrumentationService>(instrumentation);

            // The domain is named "docs" and has its own address.
            var environment = new SandboxTemporaryEnvironment(rootServices, new SandboxDomainConfig("docs", "lc://docs/module"));
            IReadOnlyServiceCollection publicServices = environment.GetReadOnlyPublicServices();

            // a module's own services sit over the sandbox's public ones, as a content's provider does
            var moduleServices = new RootServiceCollection(publicServices);

            // The module collection sits over the public services, and the domain lookup finds the
            // sandbox through them.
            Assert.True(moduleServices.TryGetSandboxDomainEnvironment(out SandboxEnvironmentInfo info));
            Assert.Equal("docs", info.SandboxDomainConfig.DomainName);
            Assert.Equal(environment.DomainConfig.DomainAddress, info.SandboxDomainConfig.DomainAddress);
            // The instrumentation service registered in the host's root is reached through the
            // sandbox's public services.
            Assert.Same(instrumentation, publicServices.Get<IInstrumentationService>());

            // the host's services outside any sandbox have no domain
            Assert.False(rootServices.TryGetSandboxDomainEnvironment(out SandboxEnvironmentInfo none));
            Assert.Null(none);
            // A null provider returns false instead of throwing.
            Assert.False(((IServiceProvider)null).TryGetSandboxDomainEnvironment(out _));
        }
    }
}
