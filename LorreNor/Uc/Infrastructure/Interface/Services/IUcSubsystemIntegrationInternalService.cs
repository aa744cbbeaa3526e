using System;
using LorreNor.Shared;
using LorreNor.Uc.Cab.Extension;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using JetBrains.Annotations;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Internal twin of the public subsystem integration service. Every call carries the id of the
	/// calling subsystem, so lookups and navigation are made on behalf of that caller. CopyContext
	/// is the one member without it: it only moves parameter values from the source data context to
	/// the target, as described by the parameter infos. The attributes keep the contract local to
	/// this process and mark it as part of the public API even though the interface itself is not
	/// public.
	/// </summary>
	[LocalOnly]
	[PublicAPI]
	interface IUcSubsystemIntegrationInternalService
	{
		/// <summary>
		/// Определение возможности вызова ПС.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, вызывающей метод.</param>
		/// <param name="subsystemIntegrationName">Имя ПС.</param>
		bool HasSubsystem(Guid privateSubsystemId, string subsystemIntegrationName);

		/// <summary>
		/// Определение возможности навигации к странице ПС.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, вызывающей метод.</param>
		/// <param name="subsystemIntegrationName">Имя ПС.</param>
		/// <param name="nodePublicName">Публичное имя страницы ПС.</param>
		bool HasPublishedNavigationNode(Guid privateSubsystemId, string subsystemIntegrationName, string nodePublicName);

		/// <summary>
		/// Получение информации по странице ПС.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, вызывающей метод.</param>
		/// <param name="subsystemIntegrationName">Имя ПС.</param>
		/// <param name="nodePublicName">Публичное имя страницы ПС.</param>
		/// <param name="node">Информация о странице.</param>
		bool TryGetPublishedNavigationNode(Guid privateSubsystemId, string subsystemIntegrationName, string nodePublicName, out NavigationNodePublishInfo node);

		/// <summary>
		/// Развертывание контекста.
		/// </summary>
		/// <param name="parameterInfos">Информация по параметрам.</param>
		/// <param name="source">Контекст источник.</param>
		/// <param name="target">Контекст получатель.</param>
		void CopyContext(PublicNodeParameterInfoCollection parameterInfos, IDataContext source, IDataContext target);

		/// <summary>
		/// Выполнение публичного действия ПС.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, вызывающей метод.</param>
		/// <param name="executionPack">Информация по выполнению действия.</param>
		bool TryExecuteNavigationNode(Guid privateSubsystemId, NavigationNodeExecutingPack executionPack);
	}
}
