using System;

namespace LorreNor.Templates
{
    /// <summary>
    /// Order item that opens the template container at the given address; the engine puts the
    /// loaded container into TemplateContainer.
    /// </summary>
    [Serializable]
    public class OpenTemplateOrderItem : TemplateEngineOrderItem
    {
        public OpenTemplateOrderItem(Uri templateAddress)
        {
            if (templateAddress == null)
                throw new ArgumentNullException(nameof(templateAddress));
            TemplateAddress = templateAddress;
        }

        public Uri TemplateAddress { get; }

        public ITemplateContainerType TemplateContainer { get; set; }
    }
}
