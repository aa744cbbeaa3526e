using System;
#if SERVUCE_CONTRACTS
using LanneTra.ServiceContracts;
#endif

namespace LorreNor.Shared
{
	/// <summary>
	/// Фабрика для создания провайдера при помощи стационарного построителя (наследник <see cref="IBuilderService"/>)
	/// </summary>
	public sealed class BuilderBasedProviderFactory<TProviderType> : IProviderFactory<TProviderType>
	{
		private readonly IBuilderService builderService;

		/// <summary>
		/// Конструктор фабрики
		/// </summary>
		/// <param name="builderService">
		/// Объект-построитель, с помощью которого создается провайдер. Не может быть равен null.
		/// </param>
		/// <exception cref="ArgumentNullException"><paramref name="builderService"/> равен <b>null</b></exception>
		public BuilderBasedProviderFactory(IBuilderService builderService)
		{
			if (builderService == null) throw new ArgumentNullException("builderService");
			this.builderService = builderService;
		}

		/// <inheritdoc/>
		public TProviderType CreateInstance(string providerId)
		{
			return builderService.BuildUp<TProviderType>(providerId, null);
		}

		object IProviderFactory.CreateInstance(string key)
		{
			return CreateInstance(key);
		}
	}
}
