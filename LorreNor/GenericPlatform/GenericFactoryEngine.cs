/*
 * Builds objects of a concrete type through reflection by choosing among its constructors, and
 * describes those constructors as signatures. GetConstructorInfos decides which constructors are
 * candidates: those kept by the filters of any GenericFactoryConstructorGenericFactoryPolicy in
 * the policy, or otherwise the public ones. TryCreateInstance asks
 * GenericFactoryInstance.TryCreate to bind values from GenericFactoryParameters to each candidate,
 * sorts the ones that bind, and invokes the highest ranked. The single Default engine also holds
 * the instrumentation service set by Initialize, which instances use to report errors; until
 * Initialize runs, profiling entries are the null entry.
 */
#pragma warning disable 1591

using LorreNor.Instrumentation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Only one instance exists: the static constructor creates it as Default, and the private
	/// constructor prevents any other.
	/// </summary>
	internal sealed class GenericFactoryEngine
	{
		static GenericFactoryEngine()
		{
			Default = new GenericFactoryEngine();
		}

		private GenericFactoryEngine()
		{
		}

		public static GenericFactoryEngine Default { get; }
		internal IInstrumentationService InstrumentationService { get; private set; }

		/// <summary>
		/// Sets the service on the shared Default engine, so a second call replaces it for every
		/// later caller. A null argument throws and leaves the previous service in place.
		/// </summary>
		internal static void Initialize(IInstrumentationService instrumentationService)
		{
			Default.InstrumentationService = instrumentationService ?? throw new ArgumentNullException(nameof(instrumentationService));
		}

		internal IProfilingEntry CreateProfilingEntry(string messageTypePart, int level = 3, TraceEventType traceEventType = TraceEventType.Information)
		{
			// Read once into a local so that the null check and the call use the same value even
			// if Initialize runs in between.
			var instrumentationService = InstrumentationService;
			if (instrumentationService is null)
				return NullProfilingEntry.NullEntry;

			// The part is appended to a fixed prefix, so "CreateInstance" becomes
			// "Core-Factory-CreateInstance".
			return instrumentationService.CreateProfilingEntry(traceEventType, level, "Core-Factory-" + messageTypePart, 0);
		}

		internal void WriteProfilingEntry(IProfilingEntry profilingEntry)
		{
			// Accepts null so that callers can pass an entry without checking it first.
			if (profilingEntry is null)
				return;

			profilingEntry.Write();
		}

		/// <summary>
		/// These overloads forward to the Type-based method below and discard hasDefaultConstructor
		/// when it is not requested.
		/// </summary>
		internal static IReadOnlyCollection<GenericMethodSignature> GetSignatures<TType>(GenericFactoryPolicy policy)
			=> GetSignatures(typeof(TType), policy, out _);

		internal static IReadOnlyCollection<GenericMethodSignature> GetSignatures<TType>(GenericFactoryPolicy policy, out bool hasDefaultConstructor)
			=> GetSignatures(typeof(TType), policy, out hasDefaultConstructor);

		internal static IReadOnlyCollection<GenericMethodSignature> GetSignatures(Type buildType, GenericFactoryPolicy policy)
			=> GetSignatures(buildType, policy, out _);

		/// <summary>
		/// Returns one signature per selected constructor, in the order GetConstructorInfos yields
		/// them. hasDefaultConstructor becomes true when any selected constructor takes no
		/// parameters, so under a filter policy it reflects only the constructors the filter kept.
		/// Interfaces and abstract classes throw instead of yielding an empty set.
		/// </summary>
		internal static IReadOnlyCollection<GenericMethodSignature> GetSignatures(Type buildType,
			GenericFactoryPolicy policy, out bool hasDefaultConstructor)
		{
			if (buildType is null)
				throw new ArgumentNullException(nameof(buildType));

			hasDefaultConstructor = false;
			var type = buildType;
			if (type.IsInterface || type.IsAbstract)
			{
				throw new InvalidOperationException("Тип [" + type +
									 "] является интерфейсом или абстрактным классом и не может быть создан.");
			}

			// Only the first constructorCount entries are valid; under a filter policy the array
			// can be longer.
			var constructors = GetConstructorInfos(policy, type, out var constructorCount);

			GenericMethodSignature[] signatures = new GenericMethodSignature[constructorCount];

			for (int i = 0; i < constructorCount; i++)
			{
				var constructor = constructors[i];
				var constructorParameters = constructor.GetParameters();
				int count = constructorParameters.Length;
				if (count == 0)
					hasDefaultConstructor = true;

				var signatureParameters = new GenericParameterInfo[count];

				for (int parameterIndex = 0; parameterIndex < count; parameterIndex++)
				{
					var constructorParameter = constructorParameters[parameterIndex];
					// The position stored is the parameter's index parameterIndex.
					var signatureParameter = new GenericParameterInfo(constructorParameter.ParameterType, constructorParameter.Name, parameterIndex);
					signatureParameters[parameterIndex] = signatureParameter;
				}

				// Name is the reflection name of the constructor, and Result is null because a
				// constructor has no return value.
				var signature = new GenericMethodSignature(constructor.Name, new ReadOnlyCollection<GenericParameterInfo>(signatureParameters), null);
				signatures[i] = signature;
			}

			return new ReadOnlyCollection<GenericMethodSignature>(signatures);
		}

		internal static IEnumerable<GenericMethodSignature> GetSignatures<TType>(GenericFactoryPolicy policy, Func<GenericMethodSignature, bool> condition)
			=> GetSignatures(typeof(TType), policy, condition);

		/// <summary>
		/// Lazy counterpart of the method above. Because this is an iterator, the argument checks
		/// run only when enumeration starts, and each signature is built and tested against
		/// condition one at a time.
		/// </summary>
		internal static IEnumerable<GenericMethodSignature> GetSignatures(Type buildType,
			GenericFactoryPolicy policy, Func<GenericMethodSignature, bool> condition)
		{
			if (buildType is null)
				throw new ArgumentNullException(nameof(buildType));

			if (policy is null)
				throw new ArgumentNullException(nameof(policy));

			if (condition is null)
				throw new ArgumentNullException(nameof(condition));

			var type = buildType;
			if (type.IsInterface || type.IsAbstract)
			{
				throw new InvalidOperationException("Тип [" + type +
									 "] является интерфейсом или абстрактным классом и не может быть создан.");
			}

			var constructors = GetConstructorInfos(policy, type, out var constructorCount);

			for (int i = 0; i < constructorCount; i++)
			{
				var constructor = constructors[i];
				var constructorParameters = constructor.GetParameters();

				var signatureParameters = new GenericParameterInfo[constructorParameters.Length];

				for (int parameterIndex = 0; parameterIndex < constructorParameters.Length; parameterIndex++)
				{
					var constructorParameter = constructorParameters[parameterIndex];
					var signatureParameter = new GenericParameterInfo(constructorParameter.ParameterType, constructorParameter.Name, parameterIndex);
					signatureParameters[parameterIndex] = signatureParameter;
				}

				var signature = new GenericMethodSignature(constructor.Name, new ReadOnlyCollection<GenericParameterInfo>(signatureParameters), null);
				if (condition(signature))
					yield return signature;
			}
		}

		/// <summary>
		/// Picks the candidate constructors. With a policy other than Nothing, each
		/// GenericFactoryConstructorGenericFactoryPolicy element filters the public and non-public
		/// instance constructors. Each match is moved into the result and cleared from the source
		/// array so it is not added twice. If the policy has no such element, the public instance
		/// constructors from type.GetConstructors() are used instead. When filter elements exist
		/// but match nothing, the result is empty and there is no fallback.
		/// </summary>
		private static ConstructorInfo[] GetConstructorInfos(GenericFactoryPolicy policy, Type type, out int constructorCount)
		{
			ConstructorInfo[] newConstructors = null;
			constructorCount = 0;
			if (!ReferenceEquals(policy, GenericFactoryPolicy.Nothing))
			{
				ConstructorInfo[] constructorInfos = null;
				foreach (var policyElement in policy.SelectPolicy<GenericFactoryConstructorGenericFactoryPolicy>())
				{
					if (newConstructors is null)
					{
						constructorInfos = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
						newConstructors = new ConstructorInfo[constructorInfos.Length];
					}

					for (int index = 0; index < constructorInfos.Length; index++)
					{
						var constructorInfo = constructorInfos[index];
						if (policyElement.ConstructorFilter(constructorInfo))
						{
							constructorInfos[index] = null;
							newConstructors[constructorCount++] = constructorInfo;
						}
					}
				}
			}

			if (newConstructors is null)
			{
				newConstructors = type.GetConstructors();
				constructorCount = newConstructors.Length;
			}

			return newConstructors;
		}

		public GenericFactoryParameters CreateParameters()
		{
			return new GenericFactoryParameters();
		}

		/// <summary>
		/// Null parameters throw, while a failure to build is reported through exception and a
		/// false result.
		/// </summary>
		internal bool TryCreateInstance<TType>(GenericFactoryParameters factoryParameters, GenericFactoryPolicy policy,
			out TType instance, out Exception exception)
		{
			if (factoryParameters is null)
				throw new ArgumentNullException(nameof(factoryParameters));

			var type = typeof(TType);

			if (!TryCreateInstance(type, factoryParameters, policy, out object instanceObject, out exception))
			{
				instance = default;
				return false;
			}

			instance = (TType)instanceObject;
			return true;
		}

		/// <summary>
		/// Build failures are returned, not thrown: an abstract type, or a type with no constructor
		/// whose parameters can all be bound, gives false with an InvalidOperationException.
		/// Exceptions raised by the chosen constructor or during parameter serialization are not
		/// caught here and propagate.
		/// </summary>
		internal bool TryCreateInstance(Type buildType, GenericFactoryParameters factoryParameters,
			GenericFactoryPolicy policy, out object instance, out Exception exception)
		{
			if (buildType is null)
				throw new ArgumentNullException(nameof(buildType));

			if (factoryParameters is null)
				throw new ArgumentNullException(nameof(factoryParameters));

			var type = buildType;
			if (type.IsInterface || type.IsAbstract)
			{
				exception = new InvalidOperationException("Ошибка создания объекта типа [" + type +
							"]. Тип является интерфейсом или абстрактным классом и не может быть создан.");
				instance = null;
				return false;
			}

			var constructors = GetConstructorInfos(policy, type, out var constructorCount);

			var factories = new List<GenericFactoryInstance>();
			for (int i = 0; i < constructorCount; i++)
			{
				var constructor = constructors[i];
				if (constructor == null)
					continue;

				// A constructor with any parameter that cannot be bound is skipped.
				if (!GenericFactoryInstance.TryCreate(this, type, constructor, factoryParameters, policy, out var factory))
					continue;

				factories.Add(factory);
			}

			// Ascending sort by CompareTo puts the best candidate last: highest Rank first, then
			// highest summed Weight. Equal candidates have no defined order.
			factories.Sort();

			if (factories.Count == 0)
			{
				instance = null;
				exception = new InvalidOperationException("Ошибка создания объекта типа [" + type + "]. Не найден конструктор.");
				return false;
			}

			var lastFactory = factories[factories.Count - 1];
			instance = lastFactory.CreateInstance();
			exception = null;
			return true;
		}
	}
}
