namespace LorreNor.Shared
{
	/// <summary>
	/// Фабрика провайдера, которая в качестве фабричного метода использует делегат
	/// </summary>
	public sealed class HandlerBaseProviderFactory<TProvider> : IProviderFactory
	{
		private readonly FactoryHandler<TProvider> factoryHandler;

		/// <summary>
		/// Конструктор фабричного метода
		/// </summary>
		/// <param name="factoryHandler">Делегат для создания провайдера</param>
		public HandlerBaseProviderFactory(FactoryHandler<TProvider> factoryHandler)
		{
			this.factoryHandler = factoryHandler;
		}

		/// <inheritdoc/>
		object IProviderFactory.CreateInstance(string providerId)
		{
			// The provider id is ignored; each call invokes the delegate again, so it alone
			// decides whether instances are shared.
			return factoryHandler();
		}
	}

	/// <summary>
	/// Фабрика провайдера, которая в качестве фабричного метода использует делегат
	/// </summary>
	public sealed class HandlerBaseProviderFactory : IProviderFactory
	{
		private readonly FactoryHandler factoryHandler;

		/// <summary>
		/// Конструктор фабричного метода
		/// </summary>
		/// <param name="factoryHandler">Делегат для создания провайдера</param>
		public HandlerBaseProviderFactory(FactoryHandler factoryHandler)
		{
			this.factoryHandler = factoryHandler;
		}

		/// <inheritdoc/>
		object IProviderFactory.CreateInstance(string providerId)
		{
			// Same as the generic variant: the delegate runs on every call and the id is unused.
			return factoryHandler();
		}
	}
}
