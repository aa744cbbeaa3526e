/*
 * A minimal IStrategyContext that also carries a DataContext and a DataContextItem, which only
 * code in this assembly can set. Profiling and services come from shared null-object instances.
 * The remaining properties are plain storage with no logic.
 */
using LorreNor.Instrumentation;

namespace LorreNor.Shared
{
	/// <summary>
	/// Класс для использования в качестве служебного объекта, например для доступа к DataContext.
	/// </summary>
	public sealed class DataContextStrategyContext : IStrategyContext, IStrategyContextManager
	{

		#region IStrategyContext
		public IProfilingEntry ProfilingEntry
		{
			get { return NullProfilingEntry.NullEntry; }
		}

		public string EventName
		{ get; internal set; }

		public IReadOnlyServiceCollection ServiceCollection
		{
			get { return NullReadOnlyServiceCollection.ServiceCollection; }
		}

		public IPolicyContainer Policies
		{ get; internal set; }

		public IRecoveryStack RecoveryStack
		{ get; internal set; }

		public object Existing
		{ get; set; }

		public bool Complete
		{ get; set; }

		public bool Recovered
		{ get; set; }

		public bool ImmutabletExisting
		{ get; set; }

		public IStrategy CurrentStrategy
		{ get; set; }

		public StrategyHandler CurrentHandler
		{ get; set; }

		public bool IsVertexStrategy
		{ get; set; }

		/// <summary>
		/// Returns this same instance, so anything written through the proxy lands on this object.
		/// </summary>
		public IStrategyContext GetRuntimeProxy()
		{
			return this;
		}

		public void Finished()
		{
		}

		#endregion IStrategyContext

		#region IStrategyContextManager

		public IDataContext DataContext
		{ get; internal set; }

		public IDataContextItem DataContextItem
		{ get; internal set; }

		#endregion
	}
}
