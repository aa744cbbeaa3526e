/*
 * Read-only views of task tree nodes for callers outside the assembly. The abstract base fixes the
 * shown properties, and the node wrapper forwards each of them to the internal node it holds.
 */
using System.Diagnostics;

namespace LorreNor.GenericPlatform
{
    public abstract class PublishedGenericUserTask
    {
        /// <summary>
        /// Отображаемое имя.
        /// </summary>
        public abstract string DisplayName { get; }
        /// <summary>
        /// Описание.
        /// </summary>
        public abstract string Description { get; }
        /// <summary>
        /// Порядоквый номер при отображении.
        /// </summary>
        public abstract int Order { get; }
        /// <summary>
        /// Всплывающая подсказка.
        /// </summary>
        public abstract string Tooltip { get; }

        /// <summary>
        /// Полный адрес узла.
        /// </summary>
        internal abstract string Address  { get;}

        /// <summary>
        /// The internal constructor keeps subclasses inside this assembly.
        /// </summary>
        internal PublishedGenericUserTask()
        { }
    }
    
    /// <summary>
    /// The debugger shows the wrapped node's descriptor.
    /// </summary>
    [DebuggerDisplay("GUT-Node: {this." + nameof(Node) + ".GetDescriptor()}")]
    public sealed class PublishedGenericUserTaskNode : PublishedGenericUserTask
    { 
        internal GenericUserTaskNodeInternal Node { get; }

        internal PublishedGenericUserTaskNode(GenericUserTaskNodeInternal node)
        {
            this.Node = node;
        }

        /// <summary>
        /// Null when the node has no catalog address; otherwise it is the Item part, the bare task
        /// name given at registration.
        /// </summary>
        public string Name => this.Node.CatalogAddress?.Item;
        public override string DisplayName => Node.DisplayName;
        public override string Description => Node.Description;
        public override int Order => Node.Order;
        public override string Tooltip => Node.Tooltip;
        public GenericUserTaskContextFactories TaskContextFactories => this.Node.TaskContextFactories;
        internal override string Address => Node.Address;
    }
    
}
