/*
 * Links a port on a step, looked up among the parent's current scope, with an interior port,
 * looked up in the parent's child scopes; only the two Guid ids are stored, as lazily created
 * Properties. The public port getters resolve the ids on each read and throw when no port matches.
 * Validate therefore checks existence first. It then checks that the ids differ, that both ports
 * share a message type id, and that an activation input on the step binds to an activation input
 * inside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
// ReSharper disable RedundantIfElseBlock
// ReSharper disable ForCanBeConvertedToForeach

namespace LorreNor.ProcessFlow
{
    [Serializable]
    public sealed class PortBinding: MetadataElement
    {
        [NonSerialized]
        private Lazy<Property> stepBorderPortIdProperty;
        
        [NonSerialized]
        private Lazy<Property> interiorBorderPortIdProperty;

        private Property StepBorderPortIdFactory()
        {
            return PropertyFactory("StepBorderPortId", Guid.Empty);
        }

        private Property InteriorBorderPortIdFactory()
        {
            return PropertyFactory("InteriorBorderPortId", Guid.Empty);
        }

        internal Guid StepBorderPortId
        {
            get { return GetPropertyValue<Guid>(stepBorderPortIdProperty); }
            set { SetPropertyValue(stepBorderPortIdProperty, value); }
        }

        internal Guid InteriorBorderPortId
        {
            get { return GetPropertyValue<Guid>(interiorBorderPortIdProperty); }
            set { SetPropertyValue(interiorBorderPortIdProperty, value); }
        }

        public Port StepBorderPort
        {
            get
            {
                return StepBorderPortEnumerator.First();
            }
        }

        public Port InteriorBorderPort
        {
            get
            {
                return InteriorBorderPortEnumerator.First();
            }
        }

        /// <summary>
        /// ScanScope.InCurrent limits the step port search to the parent itself, while the interior
        /// search uses ScanScope.InChilds, so the two ids resolve at different levels of the tree.
        /// </summary>
        private IEnumerable<Port> StepBorderPortEnumerator
        {
            get { return Parent.GetTypedChilds<Port>(ScanScope.InCurrent).Where(c => c.Id == StepBorderPortId); }
        }

        private IEnumerable<Port> InteriorBorderPortEnumerator
        {
            get { return Parent.GetTypedChilds<Port>(ScanScope.InChilds).Where(c => c.Id == InteriorBorderPortId); }
        }

        protected override void UpdatePropertiesCacheOverride()
        {
            base.UpdatePropertiesCacheOverride();

            stepBorderPortIdProperty = new Lazy<Property>(StepBorderPortIdFactory);
            interiorBorderPortIdProperty = new Lazy<Property>(InteriorBorderPortIdFactory);
        }

        protected override void Validate(List<MetadataValidationException> exList)
        {
            base.Validate(exList);

            // Computed once and reused below, so StepBorderPort and InteriorBorderPort, whose
            // First would throw on no match, are read only when a port exists.
            var hasStepPort      = StepBorderPortEnumerator.Any();
            var hasInteriorPort  = InteriorBorderPortEnumerator.Any();

            if (StepBorderPortId == Guid.Empty)
            {
                exList.Add(new MetadataValidationException(this, string.Format("Не задан идентификатор порта шага. Идентификатор [{0}] не допустим.", StepBorderPortId)));
            }
            else if (!hasStepPort)
            {
                exList.Add(new MetadataValidationException(this, string.Format("Не найден порт шага с идентификатором: [{0}].", StepBorderPortId)));
            }

            if (InteriorBorderPortId == Guid.Empty)
            {
                exList.Add(new MetadataValidationException(this, string.Format("Не задан идентификатор внутреннего порта. Идентификатор [{0}] не допустим.", InteriorBorderPortId)));
            }
            else if (!hasInteriorPort)
            {
                exList.Add(new MetadataValidationException(this, string.Format("Не найден внутренний порт с идентификатором: [{0}].", InteriorBorderPortId)));
            }

            // Also true when both ids are Guid.Empty. An unconfigured binding gets both not-set
            // errors plus this one, three entries in all.
            if (InteriorBorderPortId == StepBorderPortId)
            {
                exList.Add(new MetadataValidationException(this, "Идентификатор порта шага и идентификатор внутреннего порта должны отличаться друг от друга."));
            }

            // Compares the stored ids, not resolved MessageType objects, so two ports with equal
            // ids pass even if that type cannot be found.
            if (hasStepPort && hasInteriorPort && StepBorderPort.MessageTypeId != InteriorBorderPort.MessageTypeId)
            {
                var errorMessage = string.Format(
                    "Не совпадают идентификаторы типов данных порта шага и внутреннего порта. Тип данных порта шага: [{0}]. Тип данных внутреннего порта: [{1}].", StepBorderPort.MessageTypeId, InteriorBorderPort.MessageTypeId);

                exList.Add(new MetadataValidationException(this, errorMessage));
            }

            // Входной активационный порт шага должен быть связан с активационным портом операции.
            var inPort = hasStepPort ? StepBorderPort as InPort : null;
            // If either side is not an InPort it yields null and the rule is skipped. The rule
            // fires only for step Activation true with interior Activation false, so true/false
            // fails while false/true passes.
            var intInPort = hasInteriorPort ? InteriorBorderPort as InPort : null;
            if (inPort != null && intInPort != null && inPort.Activation && intInPort.Activation == false)
            {
                exList.Add(new MetadataValidationException(this, string.Format("Входной порт шага, помеченный как активационный должен быть связан с активационным портом операции.")));
            }
        }
    }
}
