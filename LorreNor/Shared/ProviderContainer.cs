using System;

using LorreNor.Properties;

namespace LorreNor.Shared
{
	/// <summary>
	/// Представляет ссылочный контейнер, в котором хранится ссылка на провайдер.
	/// </summary>
	public sealed class ProviderContainer<TRegisterAsType> : WeakRefProviderContainerBase<TRegisterAsType>
	{
		/// <summary>
		/// Конструтор контейнера
		/// </summary>
		/// <param name="providerId">Ключ</param>
		/// <param name="factory">
		/// Фабрика создания провайдера. Когда метод завершится, создастся
		/// провайдер и сохранится.
		/// </param>
		public ProviderContainer(string providerId, IProviderFactory factory) : base(providerId)
		{
			if (factory == null) throw new ArgumentNullException("factory");
			// Built eagerly in the constructor, so factory failures surface at registration rather
			// than on first lookup.
			SaveProvider((TRegisterAsType)factory.CreateInstance(providerId));
		}

		/// <summary>
		/// Конструтор контейнера
		/// </summary>
		/// <param name="providerId">Ключ</param>
		/// <param name="providerInstance">
		/// Поставляемый экземпляр.
		/// </param>
		public ProviderContainer(string providerId, TRegisterAsType providerInstance) : base(providerId)
		{
			if (providerInstance == null) throw new ArgumentNullException("providerInstance");
			SaveProvider(providerInstance);
		}

		/// <inheritdoc/>
		public override bool TryGetProvider(out TRegisterAsType provider)
		{
			provider = default(TRegisterAsType);

			// Only a weakly held provider that has been collected can make this fail; a strongly
			// held one always succeeds.
			if (WaitRemove) return false;

			provider = RestoreProvider();
			return true;
		}
	}
}
