/*
 * Defines the kinds of rules that can supply a value for a constructor parameter, each with a
 * priority used to order them. The private constructor means only the nested rule classes can
 * derive from this class. The static CreateValueRule, CreateServicesRule and
 * CreateNamedParameterRule methods are the way to get a rule, and overloads without a priority use
 * 0. A rule matches a parameter's name and type by returning true from TryGetValueInternal.
 */
using System;

namespace LorreNor.GenericPlatform
{
	public abstract class GenericFactoryParameterRule : IGenericFactoryParameterRule, IComparable<GenericFactoryParameterRule>
	{
		internal abstract bool TryGetValueInternal(IGenericFactoryParameterAspect parameterAspect, out object value);

		private GenericFactoryParameterRule(double priority)
		{
			Priority = priority;
		}

		public double Priority { get; }

		public static GenericFactoryParameterRule CreateValueRule(object parameterValue)
		{
			return new ConstantValueRule(0, parameterValue);
		}

		public static GenericFactoryParameterRule CreateValueRule(double priority, object parameterValue)
		{
			return new ConstantValueRule(priority, parameterValue);
		}

		public static GenericFactoryParameterRule CreateValueRule<TValue>(TValue parameterValue)
		{
			return new ConstantValueRule<TValue>(0, parameterValue);
		}

		public static GenericFactoryParameterRule CreateValueRule<TValue>(double priority, TValue parameterValue)
		{
			return new ConstantValueRule<TValue>(priority, parameterValue);
		}

		public static GenericFactoryParameterRule CreateServicesRule(IServiceProvider serviceProvider)
		{
			return new ServiceProviderRule(0, serviceProvider);
		}

		public static GenericFactoryParameterRule CreateServicesRule(double priority, IServiceProvider serviceProvider)
		{
			return new ServiceProviderRule(priority, serviceProvider);
		}

		public static GenericFactoryParameterRule CreateNamedParameterRule(IReadonlyNamedParameters namedParameters)
		{
			return new NamedParametersRule(0, namedParameters);
		}

		public static GenericFactoryParameterRule CreateNamedParameterRule(double priority, IReadonlyNamedParameters namedParameters)
		{
			return new NamedParametersRule(priority, namedParameters);
		}

		public static GenericFactoryParameterRule CreateNamedParameterRule(IReadonlyNamedParameters namedParameters, string lookupParameterName)
		{
			return new NamedParametersRule(0, namedParameters, lookupParameterName);
		}

		public static GenericFactoryParameterRule CreateNamedParameterRule(double priority, IReadonlyNamedParameters namedParameters, string lookupParameterName)
		{
			return new NamedParametersRule(priority, namedParameters, lookupParameterName);
		}

		public static GenericFactoryParameterRule CreateNamedParameterRule(IReadonlyNamedParameters namedParameters, string lookupParameterName, Type lookupParameterType)
		{
			return new NamedParametersRule(0, namedParameters, lookupParameterName, lookupParameterType);
		}

		public static GenericFactoryParameterRule CreateNamedParameterRule(double priority, IReadonlyNamedParameters namedParameters, string lookupParameterName, Type lookupParameterType)
		{
			return new NamedParametersRule(priority, namedParameters, lookupParameterName, lookupParameterType);
		}

		/// <summary>
		/// Orders by ascending Priority, with null below any rule; GenericFactoryParameter reverses
		/// this to try the highest priority first.
		/// </summary>
		public int CompareTo(GenericFactoryParameterRule other)
		{
			if (ReferenceEquals(this, other))
				return 0;

			if (other is null)
				return 1;

			return Priority.CompareTo(other.Priority);
		}

		/// <summary>
		/// Exposes the same lookup through the public interface.
		/// </summary>
		bool IGenericFactoryParameterRule.TryGet(IGenericFactoryParameterAspect parameterAspect, out object value)
		{
			return TryGetValueInternal(parameterAspect, out value);
		}

		private class ConstantValueRule : GenericFactoryParameterRule
		{
			private readonly object parameterValue;

			public ConstantValueRule(double priority, object parameterValue) : base(priority)
			{
				this.parameterValue = parameterValue;
			}

			/// <summary>
			/// Matches when the stored value is an instance of the parameter type at run time, so a
			/// string held as object still matches a string parameter. A null value never matches,
			/// because IsInstanceOfType returns false for null.
			/// </summary>
			internal override bool TryGetValueInternal(IGenericFactoryParameterAspect parameterAspect, out object value)
			{
				if (parameterAspect.ParameterType.IsInstanceOfType(parameterValue))
				{
					value = parameterValue;
					return true;
				}

				value = null;
				return false;
			}
		}

		private class ConstantValueRule<TValue> : GenericFactoryParameterRule
		{
			private readonly TValue parameterValue;

			public ConstantValueRule(double priority, TValue parameterValue) : base(priority)
			{
				this.parameterValue = parameterValue;
			}

			internal override bool TryGetValueInternal(IGenericFactoryParameterAspect parameterAspect, out object value)
			{
				// A null value can still match any parameter type that TValue is assignable to.
				// For example, CreateValueRule<string>(null) supplies null to a string or object
				// parameter but not to an int one.
				if (parameterValue is null)
				{
					value = null;
					return parameterAspect.ParameterType.IsAssignableFrom(typeof(TValue));
				}

				// Non-null values match by their runtime type, as in the non-generic rule.
				if (parameterAspect.ParameterType.IsInstanceOfType(parameterValue))
				{
					value = parameterValue;
					return true;
				}

				value = null;
				return false;
			}
		}

		private class NamedParametersRule : GenericFactoryParameterRule
		{
			private readonly IReadonlyNamedParameters namedParameters;
			private readonly string lookupParameterName;
			private readonly Type lookupParameterType;

			public NamedParametersRule(double priority, IReadonlyNamedParameters namedParameters, string lookupParameterName,
				Type lookupParameterType)
				: base(priority)
			{
				this.namedParameters = namedParameters;
				this.lookupParameterName = lookupParameterName;
				this.lookupParameterType = lookupParameterType;
			}

			public NamedParametersRule(double priority, IReadonlyNamedParameters namedParameters, string lookupParameterName)
				: base(priority)
			{
				this.namedParameters = namedParameters;
				this.lookupParameterName = lookupParameterName;
			}

			public NamedParametersRule(double priority, IReadonlyNamedParameters namedParameters)
				: base(priority)
			{
				this.namedParameters = namedParameters;
			}

			/// <summary>
			/// Looks the value up under the configured name, or under the parameter's own name when
			/// no name was configured. A configured type must be assignable to the parameter type,
			/// otherwise the rule fails without a lookup: a lookup type of string fits an object
			/// parameter but not an int one.
			/// </summary>
			internal override bool TryGetValueInternal(IGenericFactoryParameterAspect parameterAspect, out object value)
			{
				var name = string.IsNullOrEmpty(lookupParameterName) ? parameterAspect.ParameterName : lookupParameterName;
				Type type;
				if (lookupParameterType is null)
				{
					type = parameterAspect.ParameterType;
				}
				else
				{
					if (!parameterAspect.ParameterType.IsAssignableFrom(lookupParameterType))
					{
						value = null;
						return false;
					}

					type = lookupParameterType;
				}

				if (namedParameters.TryGetParameter(type, name, out value))
					return true;

				value = null;
				return false;
			}
		}

		private class ServiceProviderRule : GenericFactoryParameterRule
		{
			private readonly IServiceProvider serviceProvider;

			public ServiceProviderRule(double priority, IServiceProvider serviceProvider) : base(priority)
			{
				this.serviceProvider = serviceProvider;
			}

			/// <summary>
			/// Asks the provider for the parameter type. A null result means no match, so this rule
			/// never supplies null.
			/// </summary>
			internal override bool TryGetValueInternal(IGenericFactoryParameterAspect parameterAspect, out object value)
			{
				var obj = serviceProvider.GetService(parameterAspect.ParameterType);
				value = obj;
				return !(value is null);
			}
		}
	}
}
