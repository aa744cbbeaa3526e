using LorreNor.Shared;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Web content that names an external web service and an operation address within the domain.
    /// </summary>
    internal class NavigateWebContent : WebContent
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="serviceProvider">Сервис, доступный в модуле.</param>
        internal NavigateWebContent(IReadOnlyServiceCollection serviceProvider, string site, string webServiceName)
            :this(serviceProvider, site, webServiceName, null)
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="serviceProvider">Сервис, доступный в модуле.</param>
        internal NavigateWebContent(IReadOnlyServiceCollection serviceProvider, string site, string webServiceName, string webOperationAddress)
            :base(serviceProvider, site)
        {
            WebServiceName = webServiceName;
            WebOperationAddress = webOperationAddress;
        }

        /// <summary>
        /// Имя внешнего веб сервиса. если null, значит вызываемый веб сервис находится в рантайме. 
        /// </summary>
        public override string WebServiceName { get; }

        /// <summary>
        /// Адрес веб-операции внутри домена. 
        /// </summary>
        public override string WebOperationAddress { get; }
    }
}
