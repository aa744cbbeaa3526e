/*
 * Base for binding records that pair the ElementBuilder owning a binding with the Node it binds,
 * exposed through BindingNode.
 */
namespace LanneTra.Configuration.FileLoader
{
    internal abstract class BindingContext
    {
        public readonly ElementBuilder ElementBuilder;

        protected BindingContext(ElementBuilder elementBuilder)
        {
            this.ElementBuilder = elementBuilder;
        }

        public abstract Node BindingNode { get; }
    }
}
