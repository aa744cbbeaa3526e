using System;
#if SERVUCE_CONTRACTS
using LanneTra.ServiceContracts;
#endif

namespace LorreNor.Shared
{
	/// <summary>
	/// Фабрика, которая создает провайдер при помощи сервиса построителя
	/// </summary>
	public sealed class BuilderBaseProviderFactory: IProviderFactory
	{
		private readonly Type providerInstanceType;
		private readonly IBuilderService builderService;

		/// <summary>
		/// Конструктор фабрики
		/// </summary>
		/// <param name="providerType">Тип провайдера</param>
		/// <param name="builderService">Построитель, с помощью которого будет создаваться провайдер</param>
		public BuilderBaseProviderFactory(Type providerType, IBuilderService builderService)
		{
			providerInstanceType = providerType;
			this.builderService = builderService;
		}

		/// <inheritdoc/>
		object IProviderFactory.CreateInstance(string providerId)
		{
			return builderService.Resolve(providerInstanceType, providerId);
		}
	}
}
