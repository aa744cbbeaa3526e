/*
 * Holds the registrations that supply constructor arguments and answers one lookup per argument.
 * Each registration lands in one of three stores: a per-type composite keyed by exact name or
 * priority, a per-name composite keyed by priority, or a list keyed only by priority. TryGetPolicy
 * walks these stores and returns the first parameter whose rules produce a value, along with that
 * rule's priority as weight. Within any priority-keyed store, the larger key is tried first.
 * Instances come from the engine's CreateParameters, since the constructor is internal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Registry of parameters consulted per constructor argument: by type first, then by name, then
	/// by bare priority.
	/// </summary>
	public sealed class GenericFactoryParameters
	{
		/// <summary>
		/// Incremented once per successful RegisterParameter call and never decremented.
		/// </summary>
		private int count;

		private readonly Dictionary<Type, TypeComposite> typedParameterList =
			new Dictionary<Type, TypeComposite>();

		private readonly Dictionary<string, NamedComposite> namedParameterList =
			new Dictionary<string, NamedComposite>();

		/// <summary>
		/// Keys sort ascending, so TryGetPolicy reads Values in reverse. With entries at priorities
		/// 1 and 5, the one at 5 is tried first.
		/// </summary>
		private readonly SortedDictionary<double, GenericFactoryParameter> parameterList = new SortedDictionary<double, GenericFactoryParameter>();

		internal GenericFactoryParameters()
		{
		}

		/// <summary>
		/// Counts registrations, including ones that replaced an earlier entry at the same
		/// priority.
		/// </summary>
		public bool HasParameters => count > 0;

		/// <summary>
		/// These overloads wrap the rules in a new GenericFactoryParameter. A null array or a null
		/// element throws from that constructor before anything is stored. The returned parameter
		/// can still receive rules through AddValueRule.
		/// </summary>
		public GenericFactoryParameter RegisterParameter(Type type, string name, params GenericFactoryParameterRule[] rules)
		{
			var parameter = new GenericFactoryParameter(rules);
			return RegisterParameter(parameter, type, name);
		}

		public GenericFactoryParameter RegisterParameter(string name, double priority, params GenericFactoryParameterRule[] rules)
		{
			var parameter = new GenericFactoryParameter(rules);
			return RegisterParameter(parameter, name, priority);
		}

		public GenericFactoryParameter RegisterParameter(Type type, double priority, params GenericFactoryParameterRule[] rules)
		{
			var parameter = new GenericFactoryParameter(rules);
			return RegisterParameter(parameter, type, priority);
		}

		public GenericFactoryParameter RegisterParameter(double priority, params GenericFactoryParameterRule[] rules)
		{
			var parameter = new GenericFactoryParameter(rules);
			return RegisterParameter(parameter, priority);
		}

		/// <summary>
		/// A type gets its TypeComposite on first use. If AddParameter throws on a duplicate name,
		/// count stays unchanged, but a newly created composite remains registered.
		/// </summary>
		public GenericFactoryParameter RegisterParameter(GenericFactoryParameter genericFactoryParameter, Type type, string name)
		{
			if (!typedParameterList.TryGetValue(type, out var itemList))
			{
				itemList = new TypeComposite();
				typedParameterList.Add(type, itemList);
			}

			itemList.AddParameter(genericFactoryParameter, name);
			count++;
			return genericFactoryParameter;
		}

		public GenericFactoryParameter RegisterParameter(GenericFactoryParameter genericFactoryParameter, Type type, double priority)
		{
			if (!typedParameterList.TryGetValue(type, out var itemList))
			{
				itemList = new TypeComposite();
				typedParameterList.Add(type, itemList);
			}

			itemList.AddParameter(genericFactoryParameter, priority);
			count++;
			return genericFactoryParameter;
		}

		/// <summary>
		/// Parameters are grouped by argument name regardless of type. They are consulted only when
		/// no typed registration produced a value.
		/// </summary>
		public GenericFactoryParameter RegisterParameter(GenericFactoryParameter genericFactoryParameter, string name, double priority)
		{
			if (!namedParameterList.TryGetValue(name, out var parameter))
			{
				parameter = new NamedComposite();
				namedParameterList.Add(name, parameter);
			}

			parameter.AddParameter(genericFactoryParameter, priority);
			count++;
			return genericFactoryParameter;
		}

		public GenericFactoryParameter RegisterParameter(GenericFactoryParameter genericFactoryParameter, double priority)
		{
			// An existing entry at the same priority is replaced silently.
			parameterList[priority] = genericFactoryParameter;
			count++;
			return genericFactoryParameter;
		}

		/// <summary>
		/// The type lookup is an exact Dictionary key match, so a registration for a derived type
		/// does not serve a parameter declared as its base type. Each stage falls through when all
		/// of its parameters fail. For example, an argument "string path" checks string's strict
		/// "path" entry, then string's priority entries, then the name "path", then the bare
		/// priority list.
		/// </summary>
		internal bool TryGetPolicy(GenericFactoryParameterAspect parameterAspect, out GenericFactoryParameter parameter, out object value, out double weight)
		{
			// A typed match wins even if a named or prioritized registration has a higher weight.
			if (typedParameterList.TryGetValue(parameterAspect.ParameterType, out var itemList))
			{
				if (itemList.TryGet(parameterAspect, out parameter, out value, out weight))
					return true;
			}

			if (namedParameterList.TryGetValue(parameterAspect.ParameterName, out var parameter1))
			{
				if (parameter1.TryGet(parameterAspect, out parameter, out value, out weight))
					return true;
			}

			// идем в обратном порядке, потому что приоритеты могут задаваться в обрвтном порядке (sortedDictionary сортирует)
			foreach (var genericFactoryParameter in parameterList.Values.Reverse())
			{
				if (genericFactoryParameter.TryGet(parameterAspect, out value, out weight))
				{
					parameter = genericFactoryParameter;
					return true;
				}
			}

			// double.MinValue as the weight marks the miss, and GenericFactoryInstance.TryCreate
			// then rejects the whole constructor.
			parameter = null;
			value = null;
			weight = double.MinValue;
			return false;
		}

		/// <summary>
		/// Holds the priority-ordered parameters registered for one argument name. Registering
		/// again at the same priority replaces the earlier parameter.
		/// </summary>
		private class NamedComposite
		{
			private readonly SortedDictionary<double, GenericFactoryParameter> freeItems;

			public NamedComposite()
			{
				freeItems = new SortedDictionary<double, GenericFactoryParameter>();
			}

			public void AddParameter(GenericFactoryParameter genericFactoryParameter, double priority)
			{
				freeItems[priority] = genericFactoryParameter;
			}

			public bool TryGet(GenericFactoryParameterAspect parameterAspect, out GenericFactoryParameter parameter, out object value, out double weight)
			{
				// идем в обратном порядке, потому что приоритеты могут задаваться в обрвтном порядке (sortedDictionary сортирует)
				foreach (var genericFactoryParameter in freeItems.Values.Reverse())
				{
					if (genericFactoryParameter.TryGet(parameterAspect, out value, out weight))
					{
						parameter = genericFactoryParameter;
						return true;
					}
				}

				parameter = null;
				value = null;
				weight = double.MinValue;
				return false;
			}
		}

		/// <summary>
		/// Holds the parameters for one exact argument type. Name-keyed entries are checked before
		/// priority-keyed ones.
		/// </summary>
		private class TypeComposite
		{
			private readonly Dictionary<string, GenericFactoryParameter> strictItems;
			private readonly SortedDictionary<double, GenericFactoryParameter> freeItems;

			public TypeComposite()
			{
				freeItems = new SortedDictionary<double, GenericFactoryParameter>();
				strictItems = new Dictionary<string, GenericFactoryParameter>();
			}

			public void AddParameter(GenericFactoryParameter genericFactoryParameter, string itemKey)
			{
				// A duplicate name for the same type throws from Dictionary.Add.
				strictItems.Add(itemKey, genericFactoryParameter);
			}

			public void AddParameter(GenericFactoryParameter genericFactoryParameter, double priority)
			{
				freeItems[priority] = genericFactoryParameter;
			}

			public bool TryGet(GenericFactoryParameterAspect parameterAspect, out GenericFactoryParameter parameter, out object value, out double weight)
			{
				// A parameter registered for the exact name is tried before the priority-ordered
				// ones.
				if (strictItems.TryGetValue(parameterAspect.ParameterName, out var genericFactoryParameter))
				{
					if (genericFactoryParameter.TryGet(parameterAspect, out value, out weight))
					{
						parameter = genericFactoryParameter;
						return true;
					}
				}

				// идем в обратном порядке, потому что приоритеты могут задаваться в обрвтном порядке (sortedDictionary сортирует)
				foreach (var freeItem in freeItems.Values.Reverse())
				{
					if (freeItem.TryGet(parameterAspect, out value, out weight))
					{
						parameter = freeItem;
						return true;
					}
				}

				parameter = null;
				value = null;
				weight = double.MinValue;
				return false;
			}
		}
	}
}
