namespace LorreNor.Shared
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Runtime.Serialization;

	/// <summary>
	/// Perfroms keeping some data and gives acccess to all strategy chains.
	/// </summary>
	/// <remarks>
	/// Additional strategies can be added to the chains via AddStrategy function
	/// </remarks>
	[Serializable]
	[DebuggerTypeProxy(typeof(DataContextDebugView))]
	[DebuggerDisplay("DataContext: {this.Name} Count = {Count}")]
	public class InterceptedDataContext : IDataContext, ISerializable, IDeserializationCallback
	{
		// acrhitecture notes:
		// 1) to supress inlining operations in this context to internal context Decotaror pattern was used
		//	instead of only Proxy pattern.
		//	Nested context <-> Inter Context2 -> Nested Context

		public const string AddEvent = "Add";
		/// <summary>
		/// Event names double as keys of the strategy dictionary; AddStrategy accepts only these
		/// five, any other name throws KeyNotFoundException from the dictionary lookup.
		/// </summary>
		public const string AddRangeEvent = "AddRange";
		public const string RemoveItemEvent = "RemoveItem";
		public const string RemoveNameEvent = "RemoveName";
		public const string CreateChildContextEvent = "CreateChildContext";

		// serialization support.
		[NonSerialized]
		private readonly Dictionary<string, IStrategyChain> strategyDictionary;

		/// <summary>
		/// Stays null after the parameterless constructor, and after deserialization until
		/// OnDeserialization resolves ContextType; every delegating member dereferences it.
		/// </summary>
		IDataContext internalContext;

		// serialization support.
		private readonly SerializationInfo mSiInfo;

		/// <summary>
		/// Initializes a new instance of the <see cref="InterceptedDataContext"/> class.
		/// </summary>
		public InterceptedDataContext()
		{
			// serialization support.
			strategyDictionary = new Dictionary<string, IStrategyChain>()
			{
				{AddEvent, new StrategyChain(AddEvent)},
				{AddRangeEvent, new StrategyChain(AddRangeEvent)},
				{CreateChildContextEvent, new StrategyChain(CreateChildContextEvent)},
				{RemoveItemEvent, new StrategyChain(RemoveItemEvent)},
				{RemoveNameEvent, new StrategyChain(RemoveNameEvent)},
			};
			// With no wrapped context, every member that forwards to internalContext throws
			// NullReferenceException until one is supplied.
			internalContext = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InterceptedDataContext"/> class.
		/// </summary>
		/// <param name="internalContext">Encapsulated context.</param>
		public InterceptedDataContext(IDataContext internalContext)
		{
			this.internalContext = internalContext;
			// serialization support.
			strategyDictionary = new Dictionary<string, IStrategyChain>()
			{
				{AddEvent, new StrategyChain(AddEvent)},
				{AddRangeEvent, new StrategyChain(AddRangeEvent)},
				{CreateChildContextEvent, new StrategyChain(CreateChildContextEvent)},
				{RemoveItemEvent, new StrategyChain(RemoveItemEvent)},
				{RemoveNameEvent, new StrategyChain(RemoveNameEvent)},
			};
		}

		#region Serialization stuff.

		// serialization support
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="InterceptedDataContext"/> class.
		/// </summary>
		/// <param name="info">The information.</param>
		/// <param name="context">The context.</param>
		protected InterceptedDataContext(SerializationInfo info, StreamingContext context)
		{
			// The serialized data is kept because the wrapped context is not read here; it is
			// restored later in OnDeserialization, once the whole object graph has been
			// deserialized.
			mSiInfo = info;

			// serialization support.
			strategyDictionary = new Dictionary<string, IStrategyChain>()
			{
				{AddEvent, new StrategyChain(AddEvent)},
				{AddRangeEvent, new StrategyChain(AddRangeEvent)},
				{CreateChildContextEvent, new StrategyChain(CreateChildContextEvent)},
				{RemoveItemEvent, new StrategyChain(RemoveItemEvent)},
				{RemoveNameEvent, new StrategyChain(RemoveNameEvent)},
			};
		}

		/// <inheritdoc/>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The full type name is stored so OnDeserialization can ask for the wrapped context by
			// its concrete type.
			info.AddValue("ContextType", internalContext.GetType().FullName);
			info.AddValue("Context", internalContext);
		}

		/// <inheritdoc/>
		public void OnDeserialization(Object sender)
		{
			// Null when the instance was built by a public constructor rather than by
			// deserialization, so there is nothing to restore.
			if (mSiInfo == null)
			{
				return;
			}
			// Type.GetType with only a full name resolves types from the calling assembly or
			// mscorlib; otherwise it returns null and the context is read as IDataContext.
			var contextType = Type.GetType(mSiInfo.GetString("ContextType"));
			if (contextType == null)
			{
				contextType = typeof(IDataContext);
			}
			var context = mSiInfo.GetValue("Context", contextType);
			internalContext = (IDataContext)context;
		}
		#endregion
		#region Public properties

		/// <summary>
		/// AddStrategy
		/// </summary>
		/// <param name="eventName">Name of an event.</param>
		/// <param name="strategy">Strategy to add.</param>
		public void AddStrategy(string eventName, IStrategy strategy)
		{
			if (string.IsNullOrEmpty(eventName))
			{
				throw new ArgumentException("eventName is null or empty.", "eventName");
			}
			if (strategy == null)
			{
				throw new ArgumentNullException("strategy", "strategy is null.");
			}
			// Strategies are appended to the named chain; the order of the chain decides
			// pre-handler order (forward) and post-handler order (reverse).
			strategyDictionary[eventName].Add(strategy);
		}

		/// <summary>
		/// Gets the suported strategy chains (by names of events).
		/// </summary>
		/// <returns>
		/// Names of the events.
		/// </returns>
		public IEnumerable<string> GetSuportedStrategyChains()
		{
			return strategyDictionary.Keys;
		}

		#endregion
		#region IEnumerable<IDataContextItem> Members

		/// <inheritdoc/>
		public IEnumerator<IDataContextItem> GetEnumerator()
		{
			return internalContext.GetEnumerator();
		}

		#endregion
		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
		#region IDataContext Members

		/// <inheritdoc/>
		public string Name
		{
			get { return internalContext.Name; }
		}
		/// <inheritdoc/>
		public bool HideParentContext
		{
			get { return internalContext.HideParentContext; }
		}
		/// <inheritdoc/>
		public IDataContext ParentContext
		{
			get { return internalContext.ParentContext; }
		}
		/// <inheritdoc/>
		public IDataContext CreateChildContext(string name)
		{
			// The child inherits the wrapped context's HideParentContext setting.
			return CreateChildContext(name, internalContext.HideParentContext);
		}
		/// <inheritdoc/>
		public IDataContext CreateChildContext(string name, bool hideParentContext)
		{
			// Existing starts as the child created by the wrapped context; a pre-handler may
			// replace it or set it to null to veto.
			var context = new DataContextStrategyContext()
			{
				DataContext = internalContext,
				DataContextItem = null,
				EventName = CreateChildContextEvent,
				Existing = internalContext.CreateChildContext(name, hideParentContext),
				Policies = null,
				RecoveryStack = null,
			};

			foreach (var strategy in strategyDictionary[CreateChildContextEvent].MakeStrategyList(ApplyDirection.Forward))
			{
				strategy.ExecutePreHandler(context);
			}
			// A null Existing after the pre-handlers means the chain vetoed, or nothing produced,
			// the child context.
			if (context.Existing == null)
			{
				throw new InvalidOperationException(string.Format("Обработка цепочки политик: [{1}] заблокировала создание дочернего контекста для контекста данных: [{0}]", Name, CreateChildContextEvent));
			}

			foreach (var strategy in strategyDictionary[CreateChildContextEvent].MakeStrategyList(ApplyDirection.Reverse))
			{
				strategy.ExecutePostHandler(context);
			}
			// The returned child is whatever Existing holds after the strategies, possibly a
			// replacement for the one the wrapped context created.
			return (IDataContext)context.Existing;
		}

		/// <inheritdoc/>
		public int Count
		{
			get { return internalContext.Count; }
		}
		/// <inheritdoc/>
		public void Clear()
		{
			internalContext.Clear();
		}
		/// <inheritdoc/>
		public bool IsReadOnly
		{
			get { return internalContext.IsReadOnly; }
		}
		/// <inheritdoc/>
		public void Add(IDataContextItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			// Existing starts as the item itself; a pre-handler may replace it with another item
			// to be added, or set it to null to veto.
			var context = new DataContextStrategyContext()
			{
				DataContext = internalContext,
				DataContextItem = item,
				EventName = AddEvent,
				Existing = item,
				Policies = null,
				RecoveryStack = null,
			};
			// делаем действия до того как контессе выполнят действие
			foreach (var strategy in strategyDictionary[AddEvent].MakeStrategyList(ApplyDirection.Forward))
			{
				strategy.ExecutePreHandler(context);
			}
			// Post-handlers run only if the add was neither vetoed nor failed.
			if (context.Existing == null)
			{
				throw new InvalidOperationException(string.Format("Обработка цепочки политик: [{2}] заблокировала добавление элемента: [{0}] в контекст данных: [{1}]", item.Name, Name, AddEvent));
			}
			// What gets added is the possibly replaced item in Existing, not necessarily the
			// argument.
			internalContext.Add((IDataContextItem)context.Existing);
			// делаем действия после того как контессе выполнят действие
			foreach (var strategy in strategyDictionary[AddEvent].MakeStrategyList(ApplyDirection.Reverse))
			{
				strategy.ExecutePostHandler(context);
			}
		}
		/// <inheritdoc/>
		public void AddRange(IEnumerable<IDataContextItem> items)
		{
			if (items == null)
			{
				throw new ArgumentNullException("items", "items is null.");
			}
			// The input is copied once, so a lazy sequence is enumerated only once and the
			// handlers and the add see the same items.
			var list = new List<IDataContextItem>(items);
			var context = new DataContextStrategyContext()
			{
				DataContext = internalContext,
				DataContextItem = null,
				EventName = AddRangeEvent,
				Existing = list,
				Policies = null,
				RecoveryStack = null,
			};
			// делаем действия до того как контессе выполнят действие
			foreach (var strategy in strategyDictionary[AddRangeEvent].MakeStrategyList(ApplyDirection.Forward))
			{
				// Each strategy sees every item before the next strategy runs, with
				// DataContextItem set to the current item.
				foreach (var item in list)
				{
					context.DataContextItem = item;
					strategy.ExecutePreHandler(context);
					// A veto is checked after every single handler call, so one rejected item
					// stops the whole range before anything is added.
					if (context.Existing == null)
					{
						throw new InvalidOperationException(string.Format("Обработка цепочки политик: [{1}] заблокировала добавление элементов в контекст данных: [{0}]", Name, AddRangeEvent));
					}
				}
			}
			// Cleared so that during the bulk add DataContextItem does not point at the last item
			// handled.
			context.DataContextItem = null;
			// Existing may have been replaced by a strategy, so the bulk add uses it rather than
			// the copied list.
			internalContext.AddRange((IEnumerable<IDataContextItem>)context.Existing);
			// делаем действия после того как контессе выполнят действие
			foreach (var strategy in strategyDictionary[AddRangeEvent].MakeStrategyList(ApplyDirection.Reverse))
			{
				foreach (var item in list)
				{
					context.DataContextItem = item;
					strategy.ExecutePostHandler(context);
				}
			}
			context.DataContextItem = null;
		}
		/// <inheritdoc/>
		public bool Remove(IDataContextItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			// As with Add, a pre-handler may swap the item in Existing or veto the removal by
			// setting it to null.
			var context = new DataContextStrategyContext()
			{
				DataContext = internalContext,
				DataContextItem = item,
				EventName = RemoveItemEvent,
				Existing = item,
				Policies = null,
				RecoveryStack = null,
			};
			bool removed;
			// делаем действия до того как контессе выполнят действие
			foreach (var strategy in strategyDictionary[RemoveItemEvent].MakeStrategyList(ApplyDirection.Forward))
			{
				strategy.ExecutePreHandler(context);
			}
			if (context.Existing == null)
			{
				throw new InvalidOperationException(string.Format("Обработка цепочки политик: [{2}] заблокировала удаление элемента: [{0}] в контекст данных: [{1}]", item.Name, Name, RemoveItemEvent));
			}
			// Post-handlers run whether or not the item was actually found and removed.
			removed = internalContext.Remove((IDataContextItem)context.Existing);

			// делаем действия после того как контессе выполнят действие
			foreach (var strategy in strategyDictionary[RemoveItemEvent].MakeStrategyList(ApplyDirection.Reverse))
			{
				strategy.ExecutePostHandler(context);
			}
			return removed;
		}
		/// <inheritdoc/>
		public bool Remove(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("name is null or empty.", "name");
			}
			// компенсация необходимости наличия item (который теоретически может быть Null) в стратегии.
			IDataContextItem item;
			// The lookup result is ignored; when nothing has that name, item stays null, so
			// RemoveName handlers must tolerate a null DataContextItem.
			internalContext.TryGetItem(name, out item);
			var context = new DataContextStrategyContext()
			{
				DataContext = internalContext,
				DataContextItem = item,
				EventName = RemoveNameEvent,
				Existing = name,
				Policies = null,
				RecoveryStack = null,
			};
			bool removed;
			// делаем действия до того как контессе выполнят действие
			foreach (var strategy in strategyDictionary[RemoveNameEvent].MakeStrategyList(ApplyDirection.Forward))
			{
				strategy.ExecutePreHandler(context);
			}
			if (context.Existing == null)
			{
				throw new InvalidOperationException(string.Format("Обработка цепочки политик: [{2}] заблокировала удаление элемента: [{0}] в контекст данных: [{1}]", name, Name, RemoveNameEvent));
			}

			// Existing holds the name for this event, so a strategy may redirect the removal to
			// another name.
			removed = internalContext.Remove((string)context.Existing);
			// делаем действия после того как контессе выполнят действие
			foreach (var strategy in strategyDictionary[RemoveNameEvent].MakeStrategyList(ApplyDirection.Reverse))
			{
				strategy.ExecutePostHandler(context);
			}
			return removed;
		}
		/// <inheritdoc/>
		public bool Contains(string name)
		{
			return internalContext.Contains(name);
		}
		/// <inheritdoc/>
		public bool Contains(string name, bool localOnly)
		{
			return internalContext.Contains(name, localOnly);
		}
		/// <inheritdoc/>
		public bool Contains(IDataContextItem item, bool localOnly)
		{
			return internalContext.Contains(item, localOnly);
		}
		/// <inheritdoc/>
		public IDataContextItem GetItem(string name)
		{
			return internalContext.GetItem(name);
		}
		/// <inheritdoc/>
		public IDataContextItem GetItem(string name, bool localOnly)
		{
			return internalContext.GetItem(name, localOnly);
		}
		/// <inheritdoc/>
		public bool TryGetItem(string name, out IDataContextItem item)
		{
			return internalContext.TryGetItem(name, out item);
		}
		/// <inheritdoc/>
		public bool TryGetItem(string name, bool localOnly, out IDataContextItem item)
		{
			return internalContext.TryGetItem(name, localOnly, out item);
		}

		/// <inheritdoc/>
		public bool IsDisposed => internalContext.IsDisposed;

		#endregion
	}
}
