/*
 * Models a directed link from a source port to a destination port that carries one message type.
 * The link also has a behavior mode, which defaults to Open. The three ids and the behavior are
 * stored as properties reached through lazily built Property handles, which
 * UpdatePropertiesCacheOverride recreates. The FromPort, ToPort and MessageType getters resolve
 * the ids by searching the parent's tree. Validate reports missing or unresolved ids, identical
 * endpoints, and, for a backstream connector inside one model, a source step that cannot be
 * reached for activation from the destination step.
 */
namespace LorreNor.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Соединение между двумя портами.
    /// </summary>
    [Serializable]
    public sealed class Connector : ModelElement
    {
        /// <summary>
        /// Not serialized. This handle and the three below are reassigned on every
        /// UpdatePropertiesCacheOverride call, and each factory runs at most once per handle, on
        /// the first read of its Value.
        /// </summary>
        [NonSerialized]
        private Lazy<Property> fromPortIdProperty;

        [NonSerialized]
        private Lazy<Property> toPortIdProperty;

        [NonSerialized]
        private Lazy<Property> messageTypeIdProperty;

        [NonSerialized]
        private Lazy<Property> connectorBehaviorProperty;

        /// <summary>
        /// Id порта источника.
        /// </summary>
        internal Guid FromPortId
        {
            get
            {
                return GetPropertyValue<Guid>(fromPortIdProperty);
            }
            set
            {
                SetPropertyValue(fromPortIdProperty, value);
            }
        }

        /// <summary>
        /// Id порта назначения.
        /// </summary>
        internal Guid ToPortId
        {
            get
            {
                return GetPropertyValue<Guid>(toPortIdProperty);
            }
            set
            {
                SetPropertyValue(toPortIdProperty, value);
            }
        }

        /// <summary>
        /// Id типа сообщения.
        /// </summary>
        internal Guid MessageTypeId
        {
            get
            {
                return GetPropertyValue<Guid>(messageTypeIdProperty);
            }
            set
            {
                SetPropertyValue(messageTypeIdProperty, value);
            }
        }

        /// <summary>
        /// Режим выполнения
        /// </summary>
        public ConnectorBehavior ConnectorBehavior
        {
            get
            {
                return GetPropertyValue<ConnectorBehavior>(connectorBehaviorProperty);
            }
            internal set
            {
                SetPropertyValue(connectorBehaviorProperty, value);
            }
        }

        /// <summary>
        ///   Тип элемента метамодели процесса.
        /// </summary>
        public override ElementType ElementType
        {
            get
            {
                return ElementType.Connector;
            }
        }

        /// <summary>
        /// Порт источник.
        /// </summary>
        public Port FromPort
        {
            get
            {
                // Searches ports in the parent and all its descendants by id. First throws
                // InvalidOperationException when no port has this id, so a connector whose source
                // is unset or removed fails here instead of returning null.
                return (from ports in
                            Parent.GetTypedChilds<Port>(ScanScope.InCurrent | ScanScope.InDescendant)
                        where ports.Id == this.FromPortId
                        select ports).First();
            }
        }

        /// <summary>
        /// Порт назначения.
        /// </summary>
        public Port ToPort
        {
            get
            {
                return (from ports in
                            Parent.GetTypedChilds<Port>(ScanScope.InCurrent | ScanScope.InDescendant)
                        where ports.Id == this.ToPortId
                        select ports).First();
            }
        }

        /// <summary>
        /// Тип сообщения.
        /// </summary>
        public MessageType MessageType
        {
            get
            {
                // Unlike the port lookups, message types are searched in the parent and its
                // ascendants, so a type declared in an enclosing model is found. First throws when
                // none matches.
                return (from items in
                            Parent.GetTypedChilds<MessageType>(ScanScope.InCurrent | ScanScope.InAscendant)
                        where items.Id == this.MessageTypeId
                        select items).First();
            }
        }

        private Property FromPortIdFactory()
        {
            // Each factory registers its property under a fixed name with a default: Guid.Empty
            // for the three ids and Open for the behavior. Validate treats Guid.Empty as "not
            // set".
            return this.PropertyFactory<Guid>("FromPortId", Guid.Empty);
        }

        private Property ToPortIdFactory()
        {
            return this.PropertyFactory<Guid>("ToPortId", Guid.Empty);
        }

        private Property MessageTypeIdFactory()
        {
            return this.PropertyFactory<Guid>("MessageTypeId", Guid.Empty);
        }

        private Property ConnectorBehaviorFactory()
        {
            return this.PropertyFactory<ConnectorBehavior>("ConnectorBehavior", ConnectorBehavior.Open);
        }

        protected override void UpdatePropertiesCacheOverride()
        {
            base.UpdatePropertiesCacheOverride();
            
            // The base cache is refreshed first. New Lazy instances replace the old ones, so each
            // Property handle is built again through its factory on next use.
            fromPortIdProperty = new Lazy<Property>(FromPortIdFactory);
            toPortIdProperty = new Lazy<Property>(ToPortIdFactory);
            messageTypeIdProperty = new Lazy<Property>(MessageTypeIdFactory);
            connectorBehaviorProperty = new Lazy<Property>(ConnectorBehaviorFactory);
        }

        /// <summary>
        ///   Выполнение проверки состояния объекта на корректность.
        /// </summary>
        protected override void Validate(List<MetadataValidationException> exList)
        {
            base.Validate(exList);

            // An empty message type id is reported and the lookup is skipped. Otherwise the id
            // must match a message type declared directly in the parent model, or, only when the
            // parent declares none, one in the outermost model.
            if (MessageTypeId == Guid.Empty)
                exList.Add(
                    new MetadataValidationException(
                        this, string.Format("Не задан идентификатор типа сообщения. Идентификатор [{0}] не допустим.", MessageTypeId)));
            else
            {
                Model ownerModel = GetLastAscendantOf<Model>(true);
                // Requires the parent to be a Model; the cast throws InvalidCastException
                // otherwise.
                Model parentModel = (Model)Parent;

                MessageType[] messageTypes = parentModel.GetTypedChilds<MessageType>(ScanScope.InCurrent).ToArray();
                // The outer model is consulted only when the parent has no message types at all.
                // If the parent has some but none match, an error is reported without looking
                // further.
                if (!messageTypes.Any())
                {
                    messageTypes = ownerModel.GetTypedChilds<MessageType>(ScanScope.InCurrent).ToArray();
                }

                if (!messageTypes.Any(c => c.Id == MessageTypeId))
                    exList.Add(
                        new MetadataValidationException(
                            this, string.Format("Не найден тип сообщения с идентификатором: [{0}] передаваемое по соединению.", MessageTypeId)));
            }

            // Each endpoint gets at most one error: either its id is empty or it is not found
            // among the parent's ports and their descendants.
            if (FromPortId == Guid.Empty)
                exList.Add(
                    new MetadataValidationException(
                        this, string.Format("Не задан идентификатор порта источника. Идентификатор [{0}] не допустим.", FromPortId)));
            else if (!Parent.GetTypedChilds<Port>(ScanScope.InCurrent | ScanScope.InDescendant).Any(c => c.Id == FromPortId))
                exList.Add(new MetadataValidationException(this, string.Format("Не найден порт источник с идентификатором: [{0}].", FromPortId)));

            if (ToPortId == Guid.Empty)
                exList.Add(
                    new MetadataValidationException(
                        this, string.Format("Не задан идентификатор порта получателя. Идентификатор [{0}] не допустим.", ToPortId)));
            else if (!Parent.GetTypedChilds<Port>(ScanScope.InCurrent | ScanScope.InDescendant).Any(c => c.Id == ToPortId))
                exList.Add(new MetadataValidationException(this, string.Format("Не найден порт назначения с идентификатором: [{0}].", ToPortId)));

            // This runs regardless of the checks above, so a connector with both ids empty gets
            // three port errors: two for the empty ids and this one.
            if (FromPortId == ToPortId)
                exList.Add(new MetadataValidationException(this, "Идентификатор порта источника и идентификатор порта назначения должны отличаться друг от друга."));
            
            // The helper returns true only when both ids resolve to ports and the destination is a
            // non-activation, Operation-filtered InPort of a SimpleStep.
            if (OperationModelHelper.IsInternalBackstreamConnector(this))
            {
                var toPortStep = ToPort.Parent as SimpleStep;
                var fromPortStep = FromPort.Parent as SimpleStep;
                // Example: step S sends a backstream message to step D. The call passes S as the
                // step to reach and D as the start, so connectors leaving D must lead, possibly
                // through several steps, to an activation port of S. A destination port not owned
                // by a SimpleStep skips this check.
                if (fromPortStep == null)
                {
                    exList.Add(new MetadataValidationException(this, "Порт-источник коннектора для обратных сообщений в рамках модели должен быть портом шага."));
                }
                else if (toPortStep != null && !OperationModelHelper.IsStepActivationReachable(fromPortStep, toPortStep))
                    exList.Add(new MetadataValidationException(this, "Шаг назначения коннектора для обратных сообщений должен быть достижим для активации из шага-источника."));
            }
        }
    }
}
