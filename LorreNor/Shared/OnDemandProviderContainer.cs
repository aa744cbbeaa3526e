namespace LorreNor.Shared
{
	/// <summary>
	/// Контейнер для провайдера, который создается по требованию 
	/// (в момент первого запроса) и затем хранится в ссылочном контейнере
	/// </summary>
	public sealed class OnDemandProviderContainer<TRegisterAs> : WeakRefProviderContainerBase<TRegisterAs>
	{
		/// <summary>
		/// Фабричный объект, при помощи которого можно создать провайдер перед первым столкновением
		/// с запросом к нему
		/// </summary>
		private readonly IProviderFactory providerFactory;

		/// <summary>
		/// Конструктор класса
		/// </summary>
		/// <param name="providerId">Ключ провайдера</param>
		/// <param name="providerFactory">Фабрика созданя провайдера по первому требованию</param>
		public OnDemandProviderContainer(string providerId, IProviderFactory providerFactory) : base(providerId)
		{
			this.providerFactory = providerFactory;
		}

		/// <inheritdoc/>
		public override bool TryGetProvider(out TRegisterAs provider)
		{
			provider = default( TRegisterAs);

			// Once a weakly held instance has been collected the container reports removal and
			// does not rebuild it.
			if (WaitRemove) return false;

			// The factory runs only until something is saved; there is no lock, so two first calls
			// at once may each create an instance and the later save wins.
			if (!IsKeepProvider) SaveProvider((TRegisterAs)providerFactory.CreateInstance(ProviderId));

			provider = RestoreProvider();
			return true;
		}
	}
}
