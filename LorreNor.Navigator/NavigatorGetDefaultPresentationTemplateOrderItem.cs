using System;
using LorreNor.Templates;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Asks the navigator composer for the default presentation template of a query template;
    /// the engine puts it into TemplateContainer.
    /// </summary>
    [Serializable]
    public class NavigatorGetDefaultPresentationTemplateOrderItem : TemplateEngineOrderItem
    {
        public NavigatorGetDefaultPresentationTemplateOrderItem(Uri queryTemplateAddress)
        {
            if (queryTemplateAddress == null)
                throw new ArgumentNullException(nameof(queryTemplateAddress));
            QueryTemplateAddress = queryTemplateAddress;
        }

        public Uri QueryTemplateAddress { get; }

        public ITemplateContainerType TemplateContainer { get; set; }
    }
}
