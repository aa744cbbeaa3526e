/*
 * Extension methods for process models. They decide whether a model is top-level, read a policy's
 * filter from its ProcessFlowPolicyAttribute and match an element against it, and classify
 * connectors as backstream. They also search whether one step can be activated downstream of
 * another. Connector.Validate relies on the internal-backstream and reachability checks.
 */
namespace LorreNor.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static MetadataElement;

    /// <summary>
    /// Вспомогательные методы для работы с моделью процесса.
    /// </summary>
    public static class OperationModelHelper
    {
        /// <summary>
        ///     Признак того, что модель является верхнеуровневой.
        /// </summary>
        public static bool IsRootModel(this Model model)
        {
            if (model == null) throw new ArgumentNullException("model");
            // A model counts as top-level when GetLastAscendantOf<Model> returns this same
            // instance.
            return ReferenceEquals(model.GetLastAscendantOf<Model>(false), model);
        }

        internal static string GetPolicyFilter(this Policy policy)
        {
            if (policy == null) throw new ArgumentNullException("policy");
            // Takes the first ProcessFlowPolicyAttribute on the policy's runtime type, inherited
            // ones included. A missing attribute or a null Filter yields an empty string, which
            // IsValidFor treats as matching every element.
            var attributes = policy.GetType().GetCustomAttributes(typeof(ProcessFlowPolicyAttribute), true);
            if (attributes.Length < 1) return string.Empty;

            var attr = attributes[0] as ProcessFlowPolicyAttribute;
            if (attr == null) return string.Empty;
            return attr.Filter ?? string.Empty;
        }

        internal static bool IsValidFor(this Policy policy, MetadataElement element)
        {
            if (element == null) throw new ArgumentNullException("element");

            string filterText = policy.GetPolicyFilter();
            if (string.IsNullOrWhiteSpace(filterText)) return true;
            
            // The element's kind decides what is checked. Ports, connectors and models are checked
            // only by Type: "Port", "Connector", and "Model" for a top-level model or "SubModel"
            // otherwise. Steps need both Type "Step" and their ServicingType name to pass, and any
            // other element passes.
            var filter = PolicyFilter.Parse(filterText);

            if (element is Port) return filter.CheckAttributeValue("Type", "Port");
            if (element is Connector) return filter.CheckAttributeValue("Type", "Connector");

            var step = element as SimpleStep;
            if (step != null) return filter.CheckAttributeValue("Type", "Step") && filter.CheckAttributeValue("ServicingType", step.ServicingType.ToString());

            var model = element as Model;
            if (model != null) return model.IsRootModel() ? filter.CheckAttributeValue("Type", "Model") : filter.CheckAttributeValue("Type", "SubModel");
            return true;
        }

        /// <summary>
        /// Проверяет является ли коннектор обратной связью.
        /// </summary>
        internal static bool IsBackstreamConnector(this Connector connector)
        {
            if (connector == null) throw new ArgumentNullException("connector");

            var fromPortId = connector.FromPortId;
            // Every failed step returns false instead of throwing: an empty id, a port not found
            // in the parent or its children, or a port without an owner.
            if (Guid.Empty.Equals(fromPortId)) return false;

            var toPortId = connector.ToPortId;
            if (Guid.Empty.Equals(toPortId)) return false;

            var fromPort =
                connector.Parent.GetTypedChilds<Port>(ScanScope.InCurrent | ScanScope.InChilds, p => fromPortId.Equals(p.Id)).
                    FirstOrDefault();
            if (fromPort == null) return false;

            var toPort =
                connector.Parent.GetTypedChilds<Port>(ScanScope.InCurrent | ScanScope.InChilds, p => toPortId.Equals(p.Id)).
                    FirstOrDefault();
            if (toPort == null) return false;

            var fromPortOwner = fromPort.Parent;
            if (fromPortOwner == null) return false;

            var toPortOwner = toPort.Parent;
            if (toPortOwner == null) return false;

            var toPortAsInPort = toPort as InPort;

            // True in three cases: the source is a CallModelPort owned by a Model, the destination
            // is an ActivateModelPort owned by a Model, or the destination is an
            // Operation-filtered, non-activation InPort of a SimpleStep.
            return
                (fromPortOwner is Model && fromPort is CallModelPort) ||
                (toPortOwner is Model && toPort is ActivateModelPort)
                || (toPortOwner is SimpleStep && toPortAsInPort != null && toPortAsInPort.MessageFilter == PortMessageFilter.Operation && !toPortAsInPort.Activation);
        }

        /// <summary>
        /// Проверяет является ли коннектор обратной связью в рамках одной модели.
        /// </summary>
        internal static bool IsInternalBackstreamConnector(this Connector connector)
        {
            if (connector == null) throw new ArgumentNullException("connector");

            var fromPortId = connector.FromPortId;
            if (Guid.Empty.Equals(fromPortId)) return false;

            var toPortId = connector.ToPortId;
            if (Guid.Empty.Equals(toPortId)) return false;

            var fromPort = connector.Parent.GetTypedChilds<Port>(ScanScope.InCurrent | ScanScope.InChilds, p => fromPortId.Equals(p.Id)).FirstOrDefault();
            if (fromPort == null) return false;

            var toPort = connector.Parent.GetTypedChilds<Port>(ScanScope.InCurrent | ScanScope.InChilds, p => toPortId.Equals(p.Id)).FirstOrDefault();
            if (toPort == null) return false;

            var fromPortOwner = fromPort.Parent;
            if (fromPortOwner == null) return false;

            var toPortOwner = toPort.Parent;
            if (toPortOwner == null) return false;

            var toPortAsInPort = toPort as InPort;

            // Same lookups as IsBackstreamConnector, but only its third case is kept, so model
            // call and model activation ports do not count here.
            return
                (toPortOwner is SimpleStep && toPortAsInPort != null && toPortAsInPort.MessageFilter == PortMessageFilter.Operation && !toPortAsInPort.Activation);
        }

        /// <summary>
        /// Проверяет является ли шаг для активации достижимым для активации для запуска другого шага.
        /// </summary>
        /// <param name="stepToReach">Шаг для активации.</param>
        /// <param name="stepToStart">Шаг для запуска от первого.</param>
        private static bool IsStepActivationReachable(this SimpleStep stepToReach, SimpleStep stepToStart, HashSet<SimpleStep> stepsToExclude)
        {
            if (stepToReach == null)
                throw new ArgumentNullException("stepToReach");

            if (stepToStart == null)
                throw new ArgumentNullException("stepToStart");

            // Both steps must sit directly under the same Model instance. Otherwise the search
            // from this start stops with false.
            Model parentModel = stepToReach.Parent as Model;
            Model sameParentModel = stepToStart.Parent as Model;
            if (parentModel == null || sameParentModel == null || !ReferenceEquals(parentModel, sameParentModel))
                return false;

            var nextStepList = new List<SimpleStep>();
            foreach (var outPort in stepToStart.OutPortList)
            {
                foreach (var conn in outPort.ConnectorList)
                {
                    var toPortId = conn.ToPortId;
                    if (Guid.Empty.Equals(toPortId))
                        continue;

                    var toPort =
                        conn.Parent.GetTypedChilds<InPort>(ScanScope.InCurrent | ScanScope.InChilds, p => toPortId.Equals(p.Id))
                            .FirstOrDefault();
                    if (toPort == null) continue;

                    var nextStep = toPort.Parent as SimpleStep;
                    if (nextStep == null) continue;

                    // A hit requires entering stepToReach through an activation InPort. A
                    // connector into it through a non-activation port only adds it as a step to
                    // continue from.
                    if (ReferenceEquals(nextStep, stepToReach) && toPort.Activation)
                        return true;

                    nextStepList.Add(nextStep);
                }
            }

            // This is a depth-first search. Steps already visited are dropped, and all new ones
            // are marked before recursing, so cycles terminate. Example: with connectors A→B and
            // B→C, where C's port activates, checking C from A collects B, then from B hits C and
            // returns true.
            var nextStepListArray = nextStepList.Except(stepsToExclude).ToArray();
            foreach (var step in nextStepListArray) stepsToExclude.Add(step);

            return nextStepListArray.Any(s => stepToReach.IsStepActivationReachable(s, stepsToExclude));
        }

        /// <summary>
        /// Проверяет является ли шаг для активации достижимым для активации для запуска другого шага.
        /// </summary>
        /// <param name="stepToReach">Шаг для активации.</param>
        /// <param name="stepToStart">Шаг для запуска от первого.</param>
        internal static bool IsStepActivationReachable(this SimpleStep stepToReach, SimpleStep stepToStart)
        {
            // Starts with an empty visited set. stepToStart itself is not marked, so a connector
            // leading back to it lets it be expanded once more before it is marked.
            return stepToReach.IsStepActivationReachable(stepToStart, new HashSet<SimpleStep>());
        }
    }
}
