/*
 * Gathers the triggers of one named batch for a fixed set of action types, then hands out the
 * actions whose triggers accept a given context and value. The constructor creates one
 * ActionsByTriggers bucket per action type and feeds the batch through AddTriggers. AddTriggers
 * splits each TriggerProxy's actions by type into those buckets and records each trigger's
 * ValueType in a tree of TypeConfig nodes rooted at object. TakeActions later reads the bucket for
 * one action type. Buckets are filled only during construction.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform.Automation
{
	public class AdapterFactory
	{
		/// <summary>
		/// Maps each trigger to its action list for one action type. Add goes straight to
		/// Dictionary.Add, so adding a trigger equal to one already present throws
		/// ArgumentException.
		/// </summary>
		private class ActionsByTriggers : IEnumerable<KeyValuePair<TriggerProxy, TriggerProxy.Actions>>, System.Collections.IEnumerable
		{
			private readonly Dictionary<TriggerProxy, TriggerProxy.Actions> dictionary = new Dictionary<TriggerProxy, TriggerProxy.Actions>();

			public void Add(TriggerProxy newTrigger, TriggerProxy.Actions itemValue)
			{
				dictionary.Add(newTrigger, itemValue);
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			public IEnumerator<KeyValuePair<TriggerProxy, TriggerProxy.Actions>> GetEnumerator()
			{
				return dictionary.GetEnumerator();
			}
		}

		/// <summary>
		/// One node in a tree that mirrors base-class chains. A child is kept in a dictionary for
		/// lookup by Type and in a list for index order, and AddChild updates both so Count and the
		/// indexer agree.
		/// </summary>
		private class TypeConfig : IReadOnlyList<TypeConfig>, IEnumerable<TypeConfig>, System.Collections.IEnumerable, IReadOnlyCollection<TypeConfig>
		{
			private readonly Dictionary<Type, TypeConfig> typeDictionary;

			private readonly List<TypeConfig> typeList;

			public int Rate { get; }

			public TypeConfig ParentType { get; }

			public Type Type { get; }

			public bool HasChild
			{
				get
				{
					return typeDictionary.Count > 0;
				}
			}

			public TypeConfig(Type type, int rate, TypeConfig parentType)
			{
				Type = type ?? throw new ArgumentNullException("type");
				Rate = rate;
				ParentType = parentType;
				typeDictionary = new Dictionary<Type, TypeConfig>();
				typeList = new List<TypeConfig>();
			}

			public void AddChild(TypeConfig typeConfig)
			{
				if (typeConfig == null) throw new ArgumentNullException("typeConfig");
				typeDictionary.Add(typeConfig.Type, typeConfig);
				typeList.Add(typeConfig);
			}

			public bool TryGetChild(Type type, out TypeConfig typeConfig)
			{
				return typeDictionary.TryGetValue(type, out typeConfig);
			}

			public int Count
			{
				get
				{
					return typeDictionary.Count;
				}
			}

			public TypeConfig this[int index] => typeList[index];

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			public IEnumerator<TypeConfig> GetEnumerator()
			{
				return typeList.GetEnumerator();
			}
		}

		private class TypeConfigs
		{
			private readonly TypeConfig objectTypeConfig;

			private readonly Dictionary<Type, TypeConfig> configs = new Dictionary<Type, TypeConfig>();

			public TypeConfigs()
			{
				// The object node is the root that every registered chain hangs from, with rate 0
				// and no parent.
				objectTypeConfig = new TypeConfig(typeof(object), 0, null);
				configs.Add(objectTypeConfig.Type, objectTypeConfig);
			}

			public TypeConfig RegisterType(Type valueType)
			{
				if (valueType == null) throw new ArgumentNullException("valueType");
				if (valueType == typeof(object)) return objectTypeConfig;
				List<Type> list = new List<Type>();
				// Collects the chain from the given type up to, but not including, object, most
				// derived first. A type whose BaseType is null, such as an interface, contributes
				// only itself.
				for (;valueType != typeof(object) && valueType != null; valueType = valueType.BaseType)
				{
					list.Add(valueType);
				}
				TypeConfig typeConfig = objectTypeConfig;
				// Walks the chain from the top down, reusing existing nodes and creating missing
				// ones under the previous node. For class C : B, a first call builds list [C, B],
				// creates B with rate 1 under object and C with rate 0 under B. A later call for B
				// alone returns the existing node, so a node keeps the rate from the call that
				// created it.
				for (int index = list.Count - 1; index >= 0; index--)
				{
					Type key = list[index];
					if (!configs.TryGetValue(key, out var childConfig))
					{
						childConfig = new TypeConfig(key, index, typeConfig);
						configs.Add(childConfig.Type, childConfig);
						typeConfig.AddChild(childConfig);
					}
					typeConfig = childConfig;
				}
				return typeConfig;
			}

			/// <summary>
			/// Returns the nearest registered type on the base chain of valueType, starting with
			/// valueType itself. The object root is never returned, so a type with no registered
			/// ancestor gives false.
			/// </summary>
			public bool TryGetConfig(Type valueType, out TypeConfig config)
			{
				if (valueType == null)
				{
					config = null;
					return false;
				}
				while (valueType != typeof(object) && valueType != null)
				{
					if (configs.TryGetValue(valueType, out var typeConfig))
					{
						config = typeConfig;
						return true;
					}
					valueType = valueType.BaseType;
				}
				config = null;
				return false;
			}
		}

		/// <summary>
		/// One entry per action type passed to the constructor. No entries are added later, so any
		/// other action type finds nothing.
		/// </summary>
		private readonly Dictionary<Type, ActionsByTriggers> sortedTriggers = new Dictionary<Type, ActionsByTriggers>();

		private readonly Type[] actionTypes;

		private readonly TypeConfigs typeConfigs = new TypeConfigs();

		internal AdapterFactory(IGenericPlatformVisitorTriggerService triggerService, string batchName, params Type[] actionTypes)
		{
			if (triggerService == null) throw new ArgumentNullException("triggerService");
			if (batchName == null) throw new ArgumentNullException("batchName");
			this.actionTypes = actionTypes ?? throw new ArgumentNullException("actionTypes");
			// A duplicate in actionTypes makes Dictionary.Add throw before any trigger is loaded.
			foreach (Type key in this.actionTypes)
			{
				sortedTriggers.Add(key, new ActionsByTriggers());
			}
			// Only the batch under batchName is loaded.
			if (triggerService.TriggerBatches.TryGetValue(batchName, out var batchTriggers))
				AddTriggers(batchTriggers);
		}

		/// <summary>
		/// Runs lazily: nothing is checked until enumeration, and each enumeration queries every
		/// trigger again. An unknown TAction gives an empty sequence. A null filter accepts every
		/// trigger, and the filter runs before CanApply. Each action is cast to
		/// TriggerAction&lt;TAction&gt;, which throws InvalidCastException for an action of another
		/// kind.
		/// </summary>
		public IEnumerable<TriggerAction<TAction>> TakeActions<TContext, TAction>(Predicate<AbstractTrigger> triggerFilter, TContext executingContext, object value)
		{
			if (!sortedTriggers.TryGetValue(typeof(TAction), out var actions))
			{
				yield break;
			}
			foreach (KeyValuePair<TriggerProxy, TriggerProxy.Actions> item in actions)
			{
				AbstractTrigger trigger = item.Key.GetTriggerInstance();
				if ((triggerFilter == null || triggerFilter(trigger)) && trigger.CanApply(executingContext, value))
				{
					foreach (TriggerAction actionBox in item.Value)
					{
						yield return (TriggerAction<TAction>)actionBox;
					}
				}
			}
		}

		private void AddTriggers(IEnumerable<TriggerProxy> newTriggers)
		{
			foreach (TriggerProxy newTrigger in newTriggers)
			{
				// A null entry throws after earlier entries have already gone into the buckets.
				if (newTrigger == null) throw new ArgumentNullException("newTrigger1");
				Dictionary<Type, TriggerProxy.Actions> actionsByType = newTrigger.GetActions(actionTypes);
				AbstractTrigger instance = newTrigger.GetTriggerInstance();
				// The ValueType is recorded even when none of the trigger's actions are kept.
				typeConfigs.RegisterType(instance.ValueType);
				// Groups for action types without a bucket, and empty groups, are skipped, so a
				// trigger with no actions lands in no bucket.
				foreach (KeyValuePair<Type, TriggerProxy.Actions> typeActions in actionsByType)
				{
					if (!sortedTriggers.TryGetValue(typeActions.Key, out var triggersOfType))
					{
						continue;
					}
					if (typeActions.Value.Count > 0)
					{
						triggersOfType.Add(newTrigger, typeActions.Value);
					}
				}
			}
		}
	}
}
