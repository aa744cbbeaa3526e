using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис взаимодействия с подсистемами универсального клиента.
	/// </summary>
	/// <preliminary>True</preliminary>
	public interface IUcSubsystemIntegrationService
	{
		/// <summary>
		/// Определение доступности выполнения обработки ПС.
		/// </summary>
		/// <param name="subsystemIntegrationName">Имя ПС.</param>
		bool HasSubsystem(string subsystemIntegrationName);

		/// <summary>
		/// Определение возможности вызова страницы ПС.
		/// </summary>
		/// <param name="subsystemIntegrationName">Имя ПС.</param>
		/// <param name="nodePublicName">Публичное имя страницы ПС.</param>
		bool HasPublishedNavigationNode(string subsystemIntegrationName, string nodePublicName);

		/// <summary>
		/// Получение информации по опубликованной странице ПС.
		/// </summary>
		/// <param name="subsystemIntegrationName">Имя ПС.</param>
		/// <param name="nodePublicName">Публичное имя страницы ПС.</param>
		/// <param name="node">Информация о странице.</param>
		bool TryGetPublishedNavigationNode(string subsystemIntegrationName, string nodePublicName, out NavigationNodePublishInfo node);

		/// <summary>
		/// Выполнение публичного правила навигации.
		/// </summary>
		/// <param name="executionPack">Информация по выполнению действия.</param>
		bool TryExecuteNavigationNode(NavigationNodeExecutingPack executionPack);
	}
}
