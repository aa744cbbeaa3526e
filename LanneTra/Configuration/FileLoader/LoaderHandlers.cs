/*
 * Callbacks used by the XML loader to create an element from its parent, add child elements and
 * fragments, build the final element, and receive log messages.
 */
namespace LanneTra.Configuration.FileLoader
{
	public delegate void AddElementHandler<TBuilding, TChild>(ChildBindingContext<TBuilding, TChild> context);

	public delegate void AddFragmentHandler<TBuilding>(FragmentContext<TBuilding> context);

	public delegate TElement BuildHandler<TBuilding, out TElement>(BuildContext<TBuilding> context);

	public delegate TBuilding FactoryHandler<TParent, TBuilding>(FactoryContext<TParent, TBuilding> context);

	public delegate void XmlLoaderLogger(LoggerMessage message);
}
