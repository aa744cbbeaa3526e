/*
 * Describes a web service target for navigation and turns it into a service caller. The
 * constructor takes the domain name from the sandbox environment found in the service collection,
 * or leaves it empty when there is none, then parses routing from that domain and the site.
 * Derived types supply the service name and operation address, and the static Navigate methods and
 * the extension methods all return a NavigateWebContent. CreateServiceCaller wraps the instance in
 * a caller that reads its fields and abstract properties on each access.
 */
using System;
using LorreNor.GenericHost;
using LorreNor.GenericPlatform.Communication;
using LorreNor.Shared;

namespace LorreNor.GenericPlatform
{
    public abstract class WebContent
    {
        private readonly IReadOnlyServiceCollection serviceProvider;
        private readonly string site;
        private readonly string domainName;
        private readonly string requiredProviders;
        private readonly GenericCommunicationRouting routing;

        public abstract string WebServiceName { get; }

        public abstract string WebOperationAddress { get; }

        internal WebContent(IReadOnlyServiceCollection serviceProvider, string site)
        {
            this.serviceProvider = serviceProvider;
            this.site = site;

            // Fixed provider list; it reaches the caller through RequiredProvider and appears in
            // GetInfo.
            this.requiredProviders = "proxy|content";

            this.domainName = string.Empty;

            if (serviceProvider != null)
            {
                SandboxEnvironmentInfo environment;
                if (serviceProvider.TryGetSandboxDomainEnvironment(out environment))
                {
                    // If the environment has no domain config, ?. makes the domain name null
                    // rather than empty.
                    this.domainName = environment.SandboxDomainConfig?.DomainName;
                }
            }

            // Routing is parsed once here and shared by every caller created from this instance.
            this.routing = GenericCommunicationRouting.Parse(domainName, site);
        }

        /// <summary>
        /// Both overloads return a NavigateWebContent; the shorter one omits the operation address.
        /// </summary>
        public static WebContent Navigate(IReadOnlyServiceCollection serviceProvider, string site, string webServiceName)
        {
            return new NavigateWebContent(serviceProvider, site, webServiceName);
        }

        public static WebContent Navigate(IReadOnlyServiceCollection serviceProvider, string site, string webServiceName, string webOperationAddress)
        {
            return new NavigateWebContent(serviceProvider, site, webServiceName, webOperationAddress);
        }

        public string DomainName { get { return this.domainName; } }
        public string Site { get { return this.site; } }

        public string GetInfo()
        {
            try
            {
                string info = $"WebContent: Provider={this.requiredProviders}; " +
                                $" ServiceName={this.WebServiceName}; " +
                                $" OperationAddress={this.WebOperationAddress}; " +
                                $" Routing={GenericCommunicationRouting.GetString(this.routing)}";

                return info;
            }
            catch
            {
                // Any exception while building the text is swallowed and <?> is returned, so this
                // diagnostic call does not throw.
                return "<?>";
            }
        }

        internal GenericServiceCaller CreateServiceCaller(SandboxTemporaryEnvironment temporaryEnvironment)
        {
            return new WebNavigatorServiceCaller(this, temporaryEnvironment);
        }

        [System.Diagnostics.DebuggerDisplay("{content.GetInfo()}")]
        private sealed class WebNavigatorServiceCaller : GenericServiceCaller
        {
            private readonly WebContent content;
            private readonly SandboxTemporaryEnvironment temporaryEnvironment;
            
            public WebNavigatorServiceCaller(WebContent content, SandboxTemporaryEnvironment temporaryEnvironment)
            {
                // Both arguments are required; a null one throws ArgumentNullException naming that
                // parameter.
                this.content = content ?? throw new ArgumentNullException("content");
                this.temporaryEnvironment = temporaryEnvironment ?? throw new ArgumentNullException("temporaryEnvironment");
            }

            /// <summary>
            /// The required provider, the service provider and the routing come straight from the
            /// wrapped content's private fields.
            /// </summary>
            public override string RequiredProvider         {   get { return this.content.requiredProviders; } }
            public override SandboxTemporaryEnvironment TemporaryEnvironment { get { return this.temporaryEnvironment; } }
            public override IServiceProvider ServiceProvider {   get { return this.content.serviceProvider; } }
            public override GenericCommunicationRouting Routing { get { return this.content.routing; } }

            /// <summary>
            /// The service name and address are read from the abstract properties on each access,
            /// not captured at construction.
            /// </summary>
            public override string ServiceName          { get { return this.content.WebServiceName; } }
            public override string OperationAddress     { get { return this.content.WebOperationAddress; } }
        }
    }

    public static class WebContentExtensions
    {
        public static WebContent Navigate(this GenericContentControllerContentFactory controllerContentFactory, IReadOnlyServiceCollection serviceProvider, string site, string webServiceName)
        {
            return WebContent.Navigate(serviceProvider, site, webServiceName);
        }

        public static WebContent Navigate(this GenericContentControllerContentFactory controllerContentFactory, IReadOnlyServiceCollection serviceProvider, string site, string webServiceName, string webOperationAddress)
        {
            return WebContent.Navigate(serviceProvider, site, webServiceName, webOperationAddress);
        }

        public static WebContent Navigate(this GenericContentControllerContentFactory controllerContentFactory, IServiceProvider serviceProvider, string site, string webServiceName)
        {
            // Explicit cast: a provider that is not an IReadOnlyServiceCollection throws
            // InvalidCastException, while null passes through and leaves the domain name empty.
            return WebContent.Navigate((IReadOnlyServiceCollection)serviceProvider, site, webServiceName);
        }

        public static WebContent Navigate(this GenericContentControllerContentFactory controllerContentFactory, IServiceProvider serviceProvider, string site, string webServiceName, string webOperationAddress)
        {
            return WebContent.Navigate((IReadOnlyServiceCollection)serviceProvider, site, webServiceName, webOperationAddress);
        }
    }

  
}
