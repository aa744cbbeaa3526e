/*
 * Holds one constructor of a build type together with the argument values resolved for it, and
 * builds objects with them. TryCreate resolves each parameter by name and type through
 * GenericFactoryParameters and scores the candidate. The engine then sorts candidates with
 * CompareTo and calls CreateInstance on the best. CreateInstance can first copy the arguments
 * through a BinaryFormatter round trip when the policy asks for it, then runs the constructor on
 * an uninitialized object.
 */
using LorreNor.Instrumentation;
using Microsoft.IO;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace LorreNor.GenericPlatform
{
	internal sealed class GenericFactoryInstance : IComparable<GenericFactoryInstance>
	{
		private readonly GenericFactoryEngine factoryEngine;
		private readonly Type buildType;
		private readonly GenericFactoryPolicy policy;
		private readonly object[] parameterValues;

		private GenericFactoryInstance(GenericFactoryEngine factoryEngine, Type buildType, ConstructorInfo constructor, GenericFactoryParameters factoryParameters,
			GenericFactoryPolicy policy, object[] parameterValues, double rank, double weight)
		{
			Constructor = constructor;
			this.factoryEngine = factoryEngine;
			this.buildType = buildType;
			this.policy = policy;
			this.parameterValues = parameterValues;
			FactoryParameters = factoryParameters;
			Rank = rank;
			Weight = weight;
		}

		public ConstructorInfo Constructor { get; }
		public double Rank { get; }
		public double Weight { get; }
		internal GenericFactoryParameters FactoryParameters { get; }

		internal static bool TryCreate(GenericFactoryEngine factoryEngine,
			Type buildType, ConstructorInfo constructor,
			GenericFactoryParameters factoryParameters, GenericFactoryPolicy policy,
			out GenericFactoryInstance instance)
		{
			var parameterInfos = constructor.GetParameters();
			var parameterValues = new object[parameterInfos.Length];
			double wight = 0;
			double rank = 0;
			for (int i = 0; i < parameterInfos.Length; i++)
			{
				var parameterInfo = parameterInfos[i];
				var parameterAspect = new GenericFactorySimpleParameterAspect(parameterInfo.ParameterType, parameterInfo.Name);
				// A single unresolved parameter rejects the whole constructor.
				if (!factoryParameters.TryGetPolicy(parameterAspect, out var parameter, out var value, out var parameterWeight))
				{
					instance = null;
					return false;
				}

				parameterValues[i] = value;
				// Rank grows by the parameter count once per parameter, so it ends as the square
				// of the count: three parameters give 9, and none give 0. Weight is the sum of the
				// weights reported for the resolved parameters.
				rank += parameterInfos.Length;
				wight += parameterWeight;
			}

			instance = new GenericFactoryInstance(factoryEngine, buildType, constructor, factoryParameters, policy, parameterValues, rank, wight);
			return true;
		}

		public object CreateInstance()
		{
			var parameterValues = this.parameterValues;
			// Parameterless constructors skip the copy. When the policy is present, the new object
			// receives fresh copies rather than the caller's objects, and every value must be
			// serializable by BinaryFormatter.
			if (parameterValues.Length != 0 && policy.SelectPolicy<SerializeParametersGenericFactoryPolicy>().Any())
			{
				var formatter = new BinaryFormatter();

				try
				{
					using (var memoryStream = PrivateMemoryStreamManager.GetStream())
					{
						formatter.Serialize(memoryStream, parameterValues);
						// Rewinds so that Deserialize reads from the start of what was just
						// written.
						memoryStream.Position = 0;
						parameterValues = (object[])formatter.Deserialize(memoryStream);
					}
				}
				catch (Exception ex)
				{
					// Logs the failure as an error entry at level 2 with the exception attached,
					// then rethrows it unchanged.
					var profilingEntry = factoryEngine.CreateProfilingEntry("CreateInstance", level: 2);
					profilingEntry.AddMonitoringItem("Exception", ex);
					profilingEntry.SetMessage("Ошибка трансформации->восстановления набора параметров.", TraceEventType.Error);
					factoryEngine.WriteProfilingEntry(profilingEntry);
					throw;
				}
			}

			return UnsafeCreateInstance(buildType, Constructor, parameterValues);
		}

		private static object UnsafeCreateInstance(Type type, ConstructorInfo constructor, object[] parameters)
		{
			// Allocates the object without running any constructor, then invokes the chosen
			// constructor on it as an instance method. An exception thrown by the constructor
			// arrives wrapped in TargetInvocationException.
			var newObject = FormatterServices.GetUninitializedObject(type);
			constructor.Invoke(newObject, parameters);
			return newObject;
		}

		public int CompareTo(GenericFactoryInstance other)
		{
			// Null compares below any instance; otherwise Rank decides and Weight breaks ties.
			if (ReferenceEquals(this, other))
				return 0;

			if (other is null)
				return 1;

			var rankComparing = Rank.CompareTo(other.Rank);
			if (rankComparing != 0)
				return rankComparing;

			return Weight.CompareTo(other.Weight);
		}

		/// <summary>
		/// Shared by all instances to pool the stream buffers used for the copy.
		/// </summary>
		private static readonly RecyclableMemoryStreamManager PrivateMemoryStreamManager = new RecyclableMemoryStreamManager();
	}
}
