/*
 * Base for triggers: each reports the value type it handles and decides, for a context and a
 * value, whether it applies.
 */
using System;

namespace LorreNor.GenericPlatform.Automation
{
	public abstract class AbstractTrigger
	{
		public abstract Type ValueType
		{
			get;
		}

		protected AbstractTrigger()
		{
		}

		public abstract bool CanApply<TContext>(TContext context, object value);
	}
}
