/*
 * Base for model element ports: each port stores a message type id and finds its message type,
 * connectors and port bindings by scanning the parent's element tree and matching on its own Id.
 * Validate requires a message type that is set and can be found. For ports on steps it also
 * requires at least one connector or binding. BasePortValidate lets subclasses run only the
 * inherited element checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.ProcessFlow
{
    [Serializable]
    public abstract class Port: ModelElement
    {
        [NonSerialized]
        private Lazy<Property> messageTypeIdProperty;

        public abstract PortDirection Direction { get; }

        public override ElementType ElementType
        {
            get
            {
                return ElementType.Port;
            }
        }

        internal Guid MessageTypeId
        {
            get { return GetPropertyValue<Guid>(messageTypeIdProperty); }
            set { SetPropertyValue(messageTypeIdProperty, value); }
        }

        private IEnumerable<MessageType> MessageTypeEnumerator
        {
            // Searches the parent's own and ancestor scopes, so a message type declared higher in
            // the model tree is also found. MessageType's First throws InvalidOperationException
            // when nothing matches.
            get { return Parent.GetTypedChilds<MessageType>(ScanScope.InCurrent | ScanScope.InAscendant).Where(c => c.Id == MessageTypeId); }
        }

        public MessageType MessageType
        {
            get { return MessageTypeEnumerator.First(); }
        }

        public IEnumerable<Connector> ConnectorList
        {
            // A connector counts if either end is this port, so the list mixes incoming and
            // outgoing connectors.
            get { return Parent.GetTypedChilds<Connector>(ScanScope.InCurrent | ScanScope.InParent | ScanScope.InChilds).Where(c => c.FromPort.Id == Id || c.ToPort.Id == Id); }
        }

        public IEnumerable<PortBinding> BindingList 
        {
            get { return Parent.GetTypedChilds<PortBinding>(ScanScope.InCurrent | ScanScope.InParent | ScanScope.InChilds).Where(c => c.InteriorBorderPort.Id == Id || c.StepBorderPort.Id == Id); }
        }

        private Property MessageTypeIdFactory()
        {
            return PropertyFactory("MessageTypeId", Guid.Empty);
        }

        protected override void UpdatePropertiesCacheOverride()
        {
            base.UpdatePropertiesCacheOverride();

            messageTypeIdProperty = new Lazy<Property>(MessageTypeIdFactory);
        }

        protected override void Validate(List<MetadataValidationException> exList)
        {
            BasePortValidate(exList);

            // The two message-type errors exclude each other: an empty id is reported as unset and
            // is never searched for.
            if (MessageTypeId == Guid.Empty)
            {
                exList.Add(new MetadataValidationException(this, string.Format("Не задан идентификатор типа сообщения. Идентификатор [{0}] не допустим.", MessageTypeId)));
            }
            else if (!MessageTypeEnumerator.Any())
            {
                exList.Add(new MetadataValidationException(this, string.Format("Не найден тип сообщения с идентификатором: [{0}] передаваемое по соединению.", MessageTypeId)));
            }

            // Only ports whose parent is a step must be attached, and either a connector or a
            // binding is enough.
            if (Parent is StepBase && !ConnectorList.Any() && !BindingList.Any())
            {
                exList.Add(new MetadataValidationException(this, "Использование неприсоединённых портов недопустимо."));    
            }
        }

        /// <summary>
        /// Calls ModelElement's Validate directly, so derived ports can skip the checks above.
        /// </summary>
        protected void BasePortValidate(List<MetadataValidationException> exList)
        {
            base.Validate(exList);
        }
    }
}
