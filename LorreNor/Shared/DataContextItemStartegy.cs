using System;

namespace LorreNor.Shared
{
	/// <summary>
	///  Стратегия, добавляемая к политике DataContext.
	/// </summary>
	/// <remarks>
	///  Действия выполняются до и после основной операции.
	/// </remarks>
	public class DataContextItemStartegy : IStrategy
	{
		/// <summary>
		///  Initializes a new instance of the <see cref="DataContextItemStartegy"/>
		///  class. 
		/// </summary>
		/// <param name="name">Идентификатор стратегии.</param>
		/// <param name="preHandler">Handler вызываемый до основной операции.</param>
		/// <param name="postHandler">Handler вызываемый после основной операции.</param>
		public DataContextItemStartegy(string name, Action<DataContextStrategyContext> preHandler,
			Action<DataContextStrategyContext> postHandler)
		{
			// Either handler may be null; the null one is skipped when run.
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("name is null or empty.", "name");
			}
			Name = name;
			PreHandler = preHandler;
			PostHandler = postHandler;
		}
		/// <summary>
		///  Gets the name of the strategy.
		/// </summary>
		public string Name
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the handler starts before main operation occured.
		/// </summary>
		/// <value>The pre handler.</value>
		public Action<DataContextStrategyContext> PreHandler
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the handler starts after main operation occured.
		/// </summary>
		/// <value>The post handler.</value>
		public Action<DataContextStrategyContext> PostHandler
		{
			get;
			private set;
		}
		/// <inheritdoc/>
		public string InstanceType
		{
			get { return GetType().FullName; }
		}
		/// <inheritdoc/>
		public virtual void ExecutePreHandler(IStrategyContext context)
		{
			// Throws InvalidCastException if the context passed in is not a
			// DataContextStrategyContext.
			PreHandler?.Invoke((DataContextStrategyContext)context);
		}
		/// <inheritdoc/>
		public virtual void ExecutePostHandler(IStrategyContext context)
		{
			PostHandler?.Invoke((DataContextStrategyContext)context);
		}
	}
}
