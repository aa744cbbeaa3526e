namespace LorreNor.Shared
{
	/// <summary>
	/// Контейнер для поставщика, который не хранит, но создает новый каждый раз при обращении
	/// </summary>
	public sealed class PerCallProviderContainer<TRegisterAs> : ProviderContainerBase<TRegisterAs>
	{
		private readonly IProviderFactory providerFactory;
		/// <summary>
		/// Конструктор класса
		/// </summary>
		/// <param name="providerId">Ключ для хранения</param>
		/// <param name="providerFactory">
		/// Фабрика создейния провайдера
		/// </param>
		public PerCallProviderContainer(string providerId, IProviderFactory providerFactory) : base(providerId)
		{
			this.providerFactory = providerFactory;
		}


		/// <inheritdoc/>
		public override bool TryGetProvider(out TRegisterAs provider)
		{
			// Every call, including each read of Provider or ProviderType, creates a fresh
			// instance, and nothing is kept to collect.
			provider = (TRegisterAs)providerFactory.CreateInstance(ProviderId);
			return true;
		}

		/// <summary>
		/// Всегда false
		/// </summary>
		public override bool WaitRemove
		{
			// Since nothing is stored, this container can never expire.
			get { return false; }
		}
	}
}
