using System;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Входной порт (относительно операции - порт с правой стороны условной коробки, в которую упакована операция в составе модели).
    /// </summary>
    [Serializable]
    public sealed class InPort: Port
    {
        /// <summary>
        /// Handles are recreated after deserialization by UpdatePropertiesCacheOverride.
        /// </summary>
        [NonSerialized]
        private Lazy<Property> activationProperty;

        [NonSerialized]
        private Lazy<Property> messageFilterProperty;

        /// <summary>
        /// Порт активации - входной порт на который передается сообщение запускающее задание (выполнение) определенной по входному порту операции.
        /// </summary>
        public bool Activation
        {
            get { return GetPropertyValue<bool>(activationProperty); }
            internal set { SetPropertyValue(activationProperty, value); }
        }

        /// <summary>
        /// Фильтр проверки сообщений, поступающих на вход
        /// </summary>
        public PortMessageFilter MessageFilter
        {
            get { return GetPropertyValue<PortMessageFilter>(messageFilterProperty); }
            internal set { SetPropertyValue(messageFilterProperty, value); }
        }

        public override PortDirection Direction
        {
            get { return PortDirection.In; }
        }
        
        private Property ActivationFactory()
        {
            // Ports are not activation ports unless set. SimpleStep and PortBinding rely on this
            // flag.
            return PropertyFactory("Activation", false);
        }

        private Property MessageFilterFactory()
        {
            // Without an explicit filter, the value is PortMessageFilter.Default.
            return PropertyFactory("MessageFilter", PortMessageFilter.Default);
        }

        protected override void UpdatePropertiesCacheOverride()
        {
            base.UpdatePropertiesCacheOverride();

            activationProperty    = new Lazy<Property>(ActivationFactory);
            messageFilterProperty = new Lazy<Property>(MessageFilterFactory);
        }
    }
}
