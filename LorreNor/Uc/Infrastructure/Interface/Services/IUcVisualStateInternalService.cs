using System;
using System.Collections.Generic;
using LorreNor.Uc.Cab.Extension;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using JetBrains.Annotations;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис управления состоянием внешней среды.
	/// </summary>
	[LocalOnly]
	[PublicAPI]
	interface IUcVisualStateInternalService
	{
		/// <summary>
		/// Повторное назначение приоритетов контекстов.
		/// </summary>
		/// <param name="prioritySet">Набор приоритетов.</param>
		bool RePrioritizeContexts(VisualStateContextPrioritySet prioritySet);

		/// <summary>
		/// Повторное назначение приоритетов контекстов.
		/// </summary>
		/// <param name="primary">Первичный тип контекста.</param>
		/// <param name="secondary">Вторичный тип контекста.</param>
		/// <param name="tertiary">Третичный тип контекста.</param>
		bool RePrioritizeContexts(VisualStateContextType primary, VisualStateContextType secondary, VisualStateContextType tertiary);

		/// <summary>
		/// Получение текущего набора приоритетов.
		/// </summary>
		VisualStateContextPrioritySet GetPrioritiesSet();

		/// <summary>
		/// Контекст клиента мультиподсистем.
		/// </summary>
		UcPresentationContext UnifiedClientPresentationContext { get; }

		/// <summary>
		/// Активный контекст подсистемы.
		/// </summary>
		SubsystemPresentationContext ActiveSubsystemPresentationContext { get; }

		/// <summary>
		/// Активный контекст клиентской части окна.
		/// </summary>
		PresentationContext ActiveWindowPresentationContext { get; }

		/// <summary>
		/// Первый доступный контекст.
		/// </summary>
		PresentationContext FirstAvailablePresentationContext { get; }

		/// <summary>
		/// Получение контекстов в соответсвии с приоритетами.
		/// Первый контекст - приоритетный.
		/// </summary>
		List<PresentationContext> GetSortedContexts();

		/// <summary>
		/// Установка контекста подсистемы и активного контекста окна в контекст Клиента мультиподсистем.
		/// </summary>
		/// <param name="subsystemContext">Контекст подсистемы.</param>
		/// <param name="activeContext">Контекст окна.</param>
		bool SetActivePresentationContext(SubsystemPresentationContext subsystemContext, PresentationContext activeContext);

		/// <summary>
		/// Установка контекста подсистемы в контекст Клиента мультиподсистем.
		/// </summary>
		/// <param name="subsystemContext">Контекст подсистемы.</param>
		bool SetSubsystemPresentationContext(SubsystemPresentationContext subsystemContext);

		/// <summary>
		/// Установка контекста клиента мультиподсистем.
		/// </summary>
		/// <param name="unifiedClientContext">Контекст Клиента мультиподсистем.</param>
		bool SetUnifiedClientPresentationContext(UcPresentationContext unifiedClientContext);

		/// <summary>
		/// Сохранение активного состояния по контексту.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="contextId">Идентификатор контекста.</param>
		void SaveActiveState(Guid internalSubsystemId, Guid contextId);

		/// <summary>
		/// Обновление состояния внешней среды по контексту.
		/// </summary>
		/// <param name="internalSubsystemId">Идентификатор контекста ПС.</param>
		/// <param name="contextId">Идентификатор контекста.</param>
		void Refresh(Guid internalSubsystemId, Guid contextId);
	}
}
