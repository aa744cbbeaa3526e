/*
 * Describes an inbound port (direction In) that carries a forward and a backward message type id,
 * each kept as a lazily created Property of the element. UpdatePropertiesCacheOverride rebuilds
 * the two Lazy wrappers after the base cache, and the id getters and setters go through them.
 * Validate runs only the shared element checks. It then adds an unsupported-port error on every
 * call, flags a missing type id when connectors need one, and requires the parent to be a root
 * Model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
// ReSharper disable RedundantIfElseBlock

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Наружный порт активации модели - возвращающий управление в операционную модель.
    /// </summary>
    [Serializable]
    public sealed class ActivateModelPort: Port
    {
        /// <summary>
        /// Not serialized. The wrapper is recreated in UpdatePropertiesCacheOverride, so the id
        /// getters and setters depend on that method having run.
        /// </summary>
        [NonSerialized]
        private Lazy<Property> forwardMessageTypeIdProperty;

        [NonSerialized]
        private Lazy<Property> backwardMessageTypeIdProperty;

        public override PortDirection Direction
        {
            get { return PortDirection.In; }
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

        private Property ForwardMessageTypeIdFactory()
        {
            return PropertyFactory("ForwardMessageTypeId", Guid.Empty);
        }

        private Property BackwardMessageTypeIdFactory()
        {
            return PropertyFactory("BackwardMessageTypeId", Guid.Empty);
        }

        protected override void UpdatePropertiesCacheOverride()
        {
            base.UpdatePropertiesCacheOverride();

            forwardMessageTypeIdProperty  = new Lazy<Property>(ForwardMessageTypeIdFactory);
            backwardMessageTypeIdProperty = new Lazy<Property>(BackwardMessageTypeIdFactory);
        }

        /// <summary>
        /// Calls BasePortValidate instead of base.Validate, so Port's own MessageTypeId and
        /// unattached-port checks are skipped for this port.
        /// </summary>
        protected override void Validate(List<MetadataValidationException> exList)
        {
            BasePortValidate(exList);

            exList.Add(new MetadataValidationException(this, "Данный вид порта не поддерживается в текущей версии."));

            var connectorArray = ConnectorList.ToArray();

            // Guid.Empty counts as unset. For this In port the forward type is required only when
            // some connector leaves it (FromPortId), and the backward type only when a connector
            // enters it (ToPortId).
            if (Guid.Empty.Equals(ForwardMessageTypeId))
            {
                if (connectorArray.Any(c => Id.Equals(c.FromPortId)))
                {
                    exList.Add(new MetadataValidationException(this, "Не удалось установить тип прямого сообщения порта по исходящим коннекторам."));
                }
            }

            if (Guid.Empty.Equals(BackwardMessageTypeId))
            {
                if (connectorArray.Any(c => Id.Equals(c.ToPortId)))
                {
                    exList.Add(new MetadataValidationException(this, "Не удалось установить тип обратного сообщения порта по входящим коннекторам."));
                }
            }

            var model = Parent as Model;
            if (model == null || !OperationModelHelper.IsRootModel(model))
            {
                exList.Add(new MetadataValidationException(this, "Порты активации модели допускаются только на корневых моделях."));
            }
        }
    }
}
