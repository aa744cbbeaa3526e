/*
 * Base policy and the Nothing singleton. A plain policy selects only itself, and only when it is
 * of the requested type, so it acts as a set of one.
 */
using System.Collections.Generic;

namespace LorreNor.GenericPlatform
{
	internal class GenericFactoryPolicy
	{
		public static readonly GenericFactoryPolicy Nothing = new GenericFactoryPolicy();

		internal GenericFactoryPolicy()
		{
		}

		public virtual IEnumerable<TPolicy> SelectPolicy<TPolicy>()
			where TPolicy : GenericFactoryPolicy
		{
			if (this is TPolicy typedPolicy)
				yield return typedPolicy;
		}
	}
}
