using System;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Navigator.Properties;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Represents the settings of a navigator.
    /// </summary>
    /// <remarks>A navigator settings is a setup information that specifies:
    /// <list type="bullet">
    /// <item><description>the address of the related <see cref="PresentationTemplate"/></description></item>
    /// <item><description>the address of the related <see cref="ConditionTemplate"/></description></item>
    /// <item><description>a communication context name that refers to a communication context defined in the configuration file of the host application</description></item>
    /// </list></remarks>
    public sealed class NavigatorSettings
    {
        private IServiceProvider serviceProvider;

        /// <summary>
        /// Leaves every address, the service provider and the query parameters null; internal
        /// callers must assign them before use, since the ServiceProvider setter needs a non-null
        /// provider.
        /// </summary>
        internal NavigatorSettings()
        {
            this.TemplatesLoaded = false;
        }

        internal NavigatorSettings(string communicationContextName, IServiceProvider serviceProvider, string sites, Uri queryTemplateAddress, Uri presentationTemplateAddress = null, Uri conditionTemplateAddress = null)
        {
            // Only the query template address is mandatory; the presentation and condition
            // addresses default to null.
            if (queryTemplateAddress == null)
                throw new ArgumentNullException(nameof(queryTemplateAddress));

            this.CommunicationContextName = communicationContextName;
            // Assigning through the property setter already registers the resource manager, so the
            // block at the end of the constructor finds it present and does nothing.
            this.ServiceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
            this.Sites = sites;
            this.QueryTemplateAddress = queryTemplateAddress;
            this.PresentationTemplateAddress = presentationTemplateAddress;
            this.ConditionTemplateAddress = conditionTemplateAddress;
            // Every settings instance starts with its own empty parameter context under the same
            // fixed name that ClearQueryParameters reuses.
            this.QueryParameters = new DataContext("NavigatorParameters");
            this.TemplatesLoaded = false;

            // The service is assumed to be registered; a provider without it yields null and the
            // following call throws NullReferenceException.
            var resourceManagersSvc = (IUcResourceManagersService)serviceProvider.GetService(typeof(IUcResourceManagersService));
            // The Contains check keeps the shared service from receiving a duplicate key when
            // several settings register against the same provider.
            if (!resourceManagersSvc.Contains("RecourceManager: LorreNor.Navigator"))
                resourceManagersSvc.Add("RecourceManager: LorreNor.Navigator", Resources.ResourceManager);
        }

        /// <summary>
        /// Gets a communication context name that refers to a communication context defined in the configuration file of the host application.
        /// </summary>
        public string CommunicationContextName { get; internal set; }

        public string Sites { get; internal set; }

        /// <summary>
        /// Gets the provider of services created by the hosting application.
        /// </summary>
        public IServiceProvider ServiceProvider
        {
            get { return this.serviceProvider; }
            internal set
            {
                this.serviceProvider = value;

                // Setting a null provider throws here, and a provider lacking the resource-manager
                // service fails the same way.
                var resourceManagersSvc = (IUcResourceManagersService)this.serviceProvider.GetService(typeof(IUcResourceManagersService));
                if (!resourceManagersSvc.Contains("RecourceManager: LorreNor.Navigator"))
                    resourceManagersSvc.Add("RecourceManager: LorreNor.Navigator", Resources.ResourceManager);
            }
        }

        /// <summary>
        /// Gets the address of the <see cref="QueryTemplate"/> associated with this navigator.
        /// </summary>
        public Uri QueryTemplateAddress { get; internal set; }

        /// <summary>
        /// Gets the address of the <see cref="ConditionTemplate"/> associated with this navigator.
        /// </summary>
        public Uri ConditionTemplateAddress { get; internal set; }

        /// <summary>
        /// Gets the address of the <see cref="PresentationTemplate"/> associated with this navigator.
        /// </summary>
        public Uri PresentationTemplateAddress { get; internal set; }

        /// <summary>
        /// Gets the query parameters.
        /// </summary>
        public IDataContext QueryParameters { get; internal set; }

        /// <summary>
        /// Gets a value that indicates whether the associated templates has been loaded.
        /// </summary>
        public bool TemplatesLoaded { get; internal set; }

        /// <summary>
        /// Clears the query parameters, removing them from the navigator settings.
        /// </summary>
        public void ClearQueryParameters()
        {
            // Replaces the context rather than emptying it, so anyone still holding the previous
            // instance keeps the old parameters.
            this.QueryParameters = new DataContext("NavigatorParameters");
        }
    }
}
