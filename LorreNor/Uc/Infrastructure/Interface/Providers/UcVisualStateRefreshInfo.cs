using System;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Providers
{
	/// <summary>
	/// Информация об обновлении визуального состояния УИ
	/// </summary>
	public class UcVisualStateRefreshInfo
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="refreshContextId">Контекст обновления.</param>
		/// <param name="stage">Событие цикла обновления</param>
		/// <param name="reason">Причина обновления</param>
		/// <param name="contextPriorities">Приоритеты контекстов для обновления состояния формы</param>
		/// <param name="unifiedClientContext">Контекст приложения</param>
		/// <param name="subsystemContext">Контекст подсистемы</param>
		/// <param name="activeContext">Активный контекст</param>
		public UcVisualStateRefreshInfo(Guid refreshContextId, VisualStateUpdateStageEvent stage,
			VisualStateUpdateEvent reason, VisualStateContextPrioritySet contextPriorities,
			UcPresentationContext unifiedClientContext, SubsystemPresentationContext subsystemContext,
			PresentationContext activeContext)
		{
			RefreshContextId = refreshContextId;
			Stage = stage;
			Reason = reason;
			ContextPriorities = contextPriorities;
			UnifiedClientContext = unifiedClientContext;
			SubsystemContext = subsystemContext;
			ActiveContext = activeContext;
		}

		/// <summary>
		/// Контекст обновления.
		/// </summary>
		public Guid RefreshContextId { get; private set; }

		/// <summary>
		/// Событие цикла обновления
		/// </summary>
		public VisualStateUpdateStageEvent Stage { get; private set; }

		/// <summary>
		/// Причина обновления
		/// </summary>
		public VisualStateUpdateEvent Reason { get; private set; }

		/// <summary>
		/// Приоритеты контекстов для обновления состояния формы
		/// </summary>
		public VisualStateContextPrioritySet ContextPriorities { get; private set; }

		/// <summary>
		/// Контекст приложения
		/// </summary>
		public UcPresentationContext UnifiedClientContext { get; private set; }

		/// <summary>
		/// Контекст подсистемы
		/// </summary>
		public SubsystemPresentationContext SubsystemContext { get; private set; }

		/// <summary>
		/// Активный контекст
		/// </summary>
		public PresentationContext ActiveContext { get; private set; }

		/// <summary>
		/// Первый контекст представления доступный для обновления согласно приоритетам
		/// </summary>
		public PresentationContext FirstAvailablePresentationContext
		{
			get
			{
				// Идем по приоритетам
				foreach (VisualStateContextType contextPriority in ContextPriorities.Priorities)
				{
					switch(contextPriority)
					{
						case VisualStateContextType.Subsystem:
							if(SubsystemContext != null) return SubsystemContext;
							break;
						case VisualStateContextType.UnifiedClient:
							if(UnifiedClientContext != null) return UnifiedClientContext;
							break;
						case VisualStateContextType.Window:
							if(ActiveContext != null) return ActiveContext;
							break;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Контекст представления подлежащий обновлению согласно контексту обновления
		/// </summary>
		public PresentationContext RefreshedContext
		{
			get
			{
				// Checked in a fixed order regardless of priorities: application, then subsystem,
				// then active context; null if no id matches RefreshContextId.
				if(UnifiedClientContext != null && UnifiedClientContext.Id == RefreshContextId)
				{
					return UnifiedClientContext;
				}
				else if(SubsystemContext != null && SubsystemContext.Id == RefreshContextId)
				{
					return SubsystemContext;
				}
				else if(ActiveContext != null && ActiveContext.Id == RefreshContextId)
				{
					return ActiveContext;
				}
				return null;
			}
		}
	}
}
