namespace LorreNor.Shared
{
	/// <summary>
	/// Фабрика провайдера, которая в качестве реализацией своего фабричного метода выпоняет делегат
	/// </summary>
	public sealed class ParameterizedHandlerBaseProviderFactory: IProviderFactory
	{
		private readonly ParameterizedFactoryHandler factoryHandler;
		private readonly object data;

		/// <summary>
		/// Конструктор фабрики
		/// </summary>
		/// <param name="factoryHandler">Делегат для создания провайдера, когда провайдер запрашивается по требованию</param>
		/// <param name="data">
		/// Данные, которые будут передаваться в качестве парамтера в делегат <paramref name="factoryHandler"/>
		/// </param>
		public ParameterizedHandlerBaseProviderFactory(ParameterizedFactoryHandler factoryHandler, object data)
		{
			this.factoryHandler = factoryHandler;
			// The same data object is passed to every invocation, so changes made to it by the
			// delegate carry over to later creations.
			this.data = data;
		}

		/// <inheritdoc/>
		object IProviderFactory.CreateInstance(string key)
		{
			// The key is ignored; only the captured data reaches the delegate.
			return factoryHandler(data);
		}
	}

	/// <summary>
	/// Фабрика провайдера, которая в качестве реализацией своего фабричного метода выпоняет делегат
	/// </summary>
	public sealed class ParameterizedHandlerBaseProviderFactory<TProvider, TData> : IProviderFactory
	{
		private readonly ParameterizedFactoryHandler<TProvider, TData> factoryHandler;
		private readonly TData data;

		/// <summary>
		/// Конструктор фабрики
		/// </summary>
		/// <param name="factoryHandler">Делегат для создания провайдера, когда провайдер запрашивается по требованию</param>
		/// <param name="data">
		/// Данные, которые будут передаваться в качестве парамтера в делегат <paramref name="factoryHandler"/>
		/// </param>
		public ParameterizedHandlerBaseProviderFactory(ParameterizedFactoryHandler<TProvider, TData> factoryHandler, TData data)
		{
			this.factoryHandler = factoryHandler;
			this.data = data;
		}

		/// <inheritdoc/>
		object IProviderFactory.CreateInstance(string key)
		{
			// The key is ignored; the same data captured at construction is passed on every call.
			return factoryHandler(data);
		}
	}
}
