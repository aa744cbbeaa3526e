/*
 * Describes a simple step that wraps an operation element among its direct children and may
 * reference a parameters type, found in ancestor scopes by ParametersTypeId. Validation depends on
 * the inherited ServicingType. Automatic and manual steps need a connected activation input.
 * Calling steps need their parameters type to resolve when one is set. Both manual kinds need an
 * AuthorizationPolicy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.ProcessFlow
{
    [Serializable]
    public sealed class SimpleStep: StepBase
    {
        [NonSerialized]
        private Lazy<Property> parametersTypeId;

        public Guid ParametersTypeId
        {
            get { return GetPropertyValue<Guid>(parametersTypeId); }
            internal set { SetPropertyValue(parametersTypeId, value); }
        }

        private IEnumerable<TypeDefinition> ParametersTypeEnumerator
        {
            // The id is read once into a local before the filter, instead of through the property
            // for every candidate element.
            get { var id = ParametersTypeId; return GetTypedChilds<TypeDefinition>(ScanScope.InAscendant, d => id.Equals(d.Id)); }
        }

        public TypeDefinition ParametersType
        {
            get { return ParametersTypeEnumerator.First(); }
        }

        private IEnumerable<OperationElement> OperationElementEnumerator
        {
            get { return GetTypedChilds<OperationElement>(ScanScope.InCurrent); }
        }

        public OperationElement OperationElement
        {
            // First throws when the step has no OperationElement child; Validate reports that case
            // instead.
            get { return OperationElementEnumerator.First(); }
        }

        public override ElementType ElementType
        {
            get { return ElementType.Step; }
        }

        private Property ParametersTypeIdFactory()
        {
            return PropertyFactory("ParametersTypeId", Guid.Empty);
        }

        protected override void UpdatePropertiesCacheOverride()
        {
            base.UpdatePropertiesCacheOverride();

            parametersTypeId = new Lazy<Property>(ParametersTypeIdFactory);
        }

        /// <summary>
        /// The base can veto any property first. After that, an empty ParametersTypeId is left out
        /// of serialization, while every other property the base allows is kept.
        /// </summary>
        protected override bool ShouldSerializeProperty(string propertyName, object propertyValue)
        {
            if (base.ShouldSerializeProperty(propertyName, propertyValue) == false)
            {
                return false;
            }

            switch (propertyName)
            {
                case "ParametersTypeId":
                   return !Guid.Empty.Equals(propertyValue);
            }

            return true;
        }

        protected override void Validate(List<MetadataValidationException> exList)
        {
            base.Validate(exList);

            if (OperationElementEnumerator.Any() == false)
            {
                exList.Add(new MetadataValidationException(this, "Не удалось обнаружить элемент исполняемой операции в коллекции дочерних элементов."));
            }

            var servicingType = ServicingType;

            if (servicingType == ServicingType.AutomaticServicing || servicingType == ServicingType.ManualServicing)
            {
                // Only InPorts marked Activation count. The ids are gathered into an array because
                // the connector check below tests them once per connector.
                var activationPortIds = InPortList.Where(inPort => inPort.Activation).Select(inPort => inPort.Id).ToArray();

                if (activationPortIds.Length == 0)
                {
                    exList.Add(new MetadataValidationException(this, "Шаг с автоматическим типом обслуживания или типом обслуживания ПЗ не содержит активационных портов."));
                }

                var model = Parent as Model;
                // Checked only when the parent is a Model. With no activation ports the array is
                // empty, so a Model parent adds this error on top of the previous one.
                if (model != null && !model.ConnectorList.Any(con => activationPortIds.Contains(con.ToPortId)))
                {
                    exList.Add(new MetadataValidationException(this, "Хотя бы в один активационный порт шага с автоматическим типом обслуживания или типом обслуживания ПЗ должен входить коннектор."));
                }
            }

            if (servicingType == ServicingType.CallingServicing)
            {
                // For calling steps the parameters type is optional. Guid.Empty passes, and only a
                // set id that matches no TypeDefinition in ancestor scopes is reported.
                if(Guid.Empty.Equals(ParametersTypeId) == false && !ParametersTypeEnumerator.Any())
                {
                    exList.Add(new MetadataValidationException(this, "Заданный тип параметров шага отсутствует в корневой операционной модели."));
                }
            }

            // ManualServicing therefore meets both the activation-port checks above and this
            // required AuthorizationPolicy check.
            if (servicingType == ServicingType.ManualCallingServicing || servicingType == ServicingType.ManualServicing)
            {
                AuthorizationPolicy authorizationPolicy;
                if (!TryGetPolicy(out authorizationPolicy))
                {
                    var errorMessage = "Шаг c типом обслуживания [" + servicingType + "] (ИР/ПЗ) не содержит авторизационной политики. " +
                                       "Политика [" + typeof(AuthorizationPolicy).Name + "] является обязательной для данного типа обслуживания шага.";

                    exList.Add(new MetadataValidationException(this, errorMessage));
                }
            }
        }
    }
}
