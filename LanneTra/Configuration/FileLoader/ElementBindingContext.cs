/*
 * Binding record for a child element, joining the owning ElementBuilder with the child's
 * ElementContext, the FactoryAdapter that creates the child and the ChildHandlerAdapter that
 * attaches it; BindingNode is that child context.
 */
namespace LanneTra.Configuration.FileLoader
{
    internal sealed class ElementBindingContext : BindingContext
    {
        public readonly FactoryAdapter ChildFactory;
        public readonly ChildHandlerAdapter ChildHandler;
        public readonly ElementContext ChildContext;

        public ElementBindingContext(ElementBuilder elementBuilder,
                                     ElementContext childContext,
                                     FactoryAdapter childFactory,
                                     ChildHandlerAdapter childHandler) : base(elementBuilder)
        {
            ChildFactory = childFactory;
            ChildHandler = childHandler;
            ChildContext = childContext;
        }

        public override Node BindingNode
        {
            get { return ChildContext; }
        }
    }
}
