/*
 * Records one change to a command element: the element, the kind of action and a version number,
 * all set once in the constructor; the generic form also exposes the same element under its
 * concrete type.
 */
namespace LorreNor.GenericPlatform
{
	public class GenericCommandDefenitionChangeEvent
	{
		public GenericCommandDefenitionChangeEvent(GenericCommandElement instance, GenericCommandEventType action, long version)
		{
			this.Element = instance;
			this.Action = action;
			this.Version = version;
		}

		public GenericCommandElement Element { get; private set; }
		public GenericCommandEventType Action { get; private set; }
		public long Version { get; private set; }
	}

	public class GenericCommandDefenitionChangeEvent<TElement> : GenericCommandDefenitionChangeEvent 
		where TElement : GenericCommandElement
	{
		public GenericCommandDefenitionChangeEvent(TElement instance, GenericCommandEventType action, long version)
			: base(instance, action, version)
		{
			// Instance and the base Element refer to the same object.
			this.Instance = instance;
		}

		public TElement Instance { get; private set; }
	}
}
