/*
 * Combines several policies into one. SelectPolicy yields each contained policy of the requested
 * type in array order, skips null elements, and does not search nested combinations.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform
{
	internal abstract class GenericFactoryMultiplePolicies : GenericFactoryPolicy
	{
		internal GenericFactoryMultiplePolicies(params GenericFactoryPolicy[] policies)
		{
			Policies = policies ?? throw new ArgumentNullException(nameof(policies));
		}

		public GenericFactoryPolicy[] Policies { get; }

		public override IEnumerable<TPolicy> SelectPolicy<TPolicy>()
		{
			foreach (var policy in Policies)
			{
				if (policy is TPolicy typedPolicy)
					yield return typedPolicy;
			}
		}
	}
}
