/*
 * Describes an outbound port (direction Out) for calling another model. It holds a forward and a
 * backward message type id plus the address of the acceptor port, each behind a lazily created
 * Property. UpdatePropertiesCacheOverride rebuilds all three wrappers after the base cache, and
 * the public getters and internal setters read and write through them. Validation mirrors the
 * activation port with connector directions swapped. It also demands a non-blank address and a
 * root Model parent, and reports the port kind as unsupported on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
// ReSharper disable RedundantIfElseBlock

namespace LorreNor.ProcessFlow
{
    [Serializable]
    public sealed class CallModelPort: Port
    {
        [NonSerialized]
        private Lazy<Property> forwardMessageTypeIdProperty;

        [NonSerialized]
        private Lazy<Property> backwardMessageTypeIdProperty;

        [NonSerialized]
        private Lazy<Property> acceptorModelPortAddressProperty;

        /// <summary>
        /// Адрес порта внешней модели, который будет вызываться экземпляром модели.
        /// </summary>
        public string AcceptorModelPortAddress
        {
            get { return GetPropertyValue<string>(acceptorModelPortAddressProperty); }
            internal set { SetPropertyValue(acceptorModelPortAddressProperty, value); }
        }

        public Guid ForwardMessageTypeId
        {
            get { return GetPropertyValue<Guid>(forwardMessageTypeIdProperty); }
            internal set { SetPropertyValue(forwardMessageTypeIdProperty, value); }
        }

        public Guid BackwardMessageTypeId
        {
            get { return GetPropertyValue<Guid>(backwardMessageTypeIdProperty); }
            internal set { SetPropertyValue(backwardMessageTypeIdProperty, value); }
        }

        public override PortDirection Direction
        {
            get{ return PortDirection.Out; }
        }

        private Property ForwardMessageTypeIdFactory()
        {
            return PropertyFactory("ForwardMessageTypeId", Guid.Empty);
        }

        private Property BackwardMessageTypeIdFactory()
        {
            return PropertyFactory("BackwardMessageTypeId", Guid.Empty);
        }

        /// <summary>
        /// string.Empty is the value passed for the address. Validate treats empty and
        /// whitespace-only values alike as missing.
        /// </summary>
        private Property AcceptorModelPortAddressFactory()
        {
            return PropertyFactory("AcceptorModelPortAddress", string.Empty);
        }

        protected override void UpdatePropertiesCacheOverride()
        {
            base.UpdatePropertiesCacheOverride();

            acceptorModelPortAddressProperty = new Lazy<Property>(AcceptorModelPortAddressFactory);
            forwardMessageTypeIdProperty = new Lazy<Property>(ForwardMessageTypeIdFactory);
            backwardMessageTypeIdProperty = new Lazy<Property>(BackwardMessageTypeIdFactory);
        }

        /// <summary>
        /// Goes straight to BasePortValidate, skipping Port.Validate's message-type and unattached
        /// checks. Every call adds the unsupported-port entry, so this method never leaves exList
        /// empty.
        /// </summary>
        protected override void Validate(List<MetadataValidationException> exList)
        {
            BasePortValidate(exList);

            exList.Add(new MetadataValidationException(this, "Данный вид порта не поддерживается в текущей версии."));

            var connectorArray = ConnectorList.ToArray();

            // Directions are the reverse of ActivateModelPort. The forward type must be set once
            // any connector ends at this port (ToPortId), and the backward type once any connector
            // starts here (FromPortId).
            if (Guid.Empty.Equals(ForwardMessageTypeId))
            {
                if (connectorArray.Any(c => Id.Equals(c.ToPortId)))
                {
                    exList.Add(new MetadataValidationException(this, "Не удалось установить тип прямого сообщения порта по входящим коннекторам."));
                }
            }

            if (Guid.Empty.Equals(BackwardMessageTypeId))
            {
                if (connectorArray.Any(c => Id.Equals(c.FromPortId)))
                {
                    exList.Add(new MetadataValidationException(this, "Не удалось установить тип обратного сообщения порта по исходящим коннекторам."));
                }
            }

            if (string.IsNullOrWhiteSpace(AcceptorModelPortAddress))
            {
                exList.Add(new MetadataValidationException(this, "Для портов вызова внешней модели поле [AcceptorModelPortAddress] должно быть инициализировано."));
            }

            // A parent that is not a Model at all, for example a step, fails the same way as a
            // non-root Model.
            var model = Parent as Model;
            if (model == null || !OperationModelHelper.IsRootModel(model))
            {
                exList.Add(new MetadataValidationException(this, "Порты вызова внешней модели допускаются только на корневых моделях."));
            }
        }
    }
}
