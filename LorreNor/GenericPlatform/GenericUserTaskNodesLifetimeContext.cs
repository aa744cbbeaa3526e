/*
 * Ties a catalog address to a nodes controller and its factory parameters, and collects task nodes
 * for them. AddTask puts nodes into a concurrent queue. GetKnownNodes moves the queued nodes into
 * a list and returns a read-only view of that list.
 */
namespace LorreNor.GenericPlatform
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using LorreNor.Catalog;

    internal class GenericUserTaskNodesLifetimeContext
    {
        private readonly ConcurrentQueue<GenericUserTaskNode> buffer;
        private readonly List<GenericUserTaskNode> knownNodes;

        public GenericUserTaskNodesLifetimeContext(CatalogAddress catalogAddress, GenericUserTaskNodesController controller, GenericFactoryParameters parameters)
        {
            Parameters = parameters;

            CatalogAddress = catalogAddress ?? throw new ArgumentNullException(nameof(catalogAddress));
            Controller = controller ?? throw new ArgumentNullException(nameof(controller));
            CatalogName = catalogAddress.Catalog;
            DomainName = catalogAddress.Domain;

            // Setting the address here means a controller shared by two contexts ends up holding
            // the address of the one built last.
            controller.Address = catalogAddress;

            knownNodes = new List<GenericUserTaskNode>();

            buffer = new ConcurrentQueue<GenericUserTaskNode>();
        }

        public CatalogAddress CatalogAddress { get; }

        public GenericUserTaskNodesController Controller { get; }

        public GenericFactoryParameters Parameters { get; }

        internal string CatalogName { get; }

        internal string DomainName { get; }

        public bool TryGetParameter<TParameterType>(out TParameterType parameterValue)
        {
            // The parameter is looked up by its type with an empty name; if the stored policy is
            // not a TParameterType, the method returns false with the default value.
            if (Parameters.TryGetPolicy(new GenericFactorySimpleParameterAspect(typeof(TParameterType), string.Empty), out _, out var policy, out var _))
            {
                if (policy is TParameterType policyParameter)
                {
                    parameterValue = policyParameter;
                    return true;
                }
            }

            parameterValue = default(TParameterType);
            return false;
        }

        public IReadOnlyCollection<GenericUserTaskNode> GetKnownNodes()
        {
            while (buffer.TryDequeue(out var node))
            {
                knownNodes.Add(node);
            }

            // The view wraps knownNodes itself, not a copy, so a collection returned earlier also
            // shows nodes added by later calls.
            return new ReadOnlyCollection<GenericUserTaskNode>(knownNodes);
        }

        public void AddTask(GenericUserTaskNodeInternal taskNode)
        {
            buffer.Enqueue(taskNode);
        }

        public void FreeKnownNodes(IReadOnlyCollection<GenericUserTaskNode> genericUserTaskNodes)
        {
        }
    }
}
