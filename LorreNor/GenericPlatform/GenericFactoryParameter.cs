/*
 * Resolves one constructor parameter from a list of rules. It returns the first value any rule
 * supplies, with that rule's priority as its weight. The next TryGet after a change sorts the
 * rules by descending priority, and AddValueRule clears the flag that marks the list as sorted.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace LorreNor.GenericPlatform
{
	public sealed class GenericFactoryParameter
	{
		private readonly List<GenericFactoryParameterRule> rules;
		private int needPrepare;

		public GenericFactoryParameter()
		{
			rules = new List<GenericFactoryParameterRule>();
		}

		public GenericFactoryParameter(params GenericFactoryParameterRule[] rules)
		{
			if (rules is null)
				throw new ArgumentNullException(nameof(rules));

			var validatedList = new List<GenericFactoryParameterRule>(rules.Length);
			for (int index = 0; index < rules.Length; index++)
			{
				var rule = rules[index];
				if (rule is null)
					throw new ArgumentException(nameof(rules), $"Правило {nameof(rules)}[{index}] = null");

				validatedList.Add(rule);
			}

			this.rules = validatedList;
		}

		public void AddValueRule(GenericFactoryParameterRule rule)
		{
			if (rule is null)
				throw new ArgumentNullException(nameof(rule));

			rules.Add(rule);
			Interlocked.Exchange(ref needPrepare, 0);
		}

		internal bool TryGet(GenericFactoryParameterAspect parameterAspect, out object value, out double weight)
		{
			// double.MinValue remains the weight when no rule matches.
			weight = double.MinValue;
			// needPrepare is 0 while the list needs sorting; the exchange sets it to 1, so only
			// the first lookup after a change sorts. List.Sort is unstable, so rules of equal
			// priority have no guaranteed order.
			if (Interlocked.CompareExchange(ref needPrepare, 1, 0) == 0)
			{
				// Descending sort, so the highest priority rule is tried first.
				rules.Sort((a, b) => b.CompareTo(a));
			}

			for (int i = 0; i < rules.Count; i++)
			{
				var rule = rules[i];
				if (rule.TryGetValueInternal(parameterAspect, out value))
				{
					weight = rule.Priority;
					return true;
				}
			}

			value = null;
			return false;
		}
	}
}
