using System;
using System.Collections.Generic;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	/// <summary>
	/// Тип контекста визуального состояния.
	/// </summary>
	public enum VisualStateContextType
	{
		/// <summary>
		/// Контекст Клиента мультиподсистем.
		/// </summary>
		UnifiedClient,

		/// <summary>
		/// Контекст подсистемы.
		/// </summary>
		Subsystem,

		/// <summary>
		/// Контекст окна.
		/// </summary>
		Window
	}

	/// <summary>
	/// Причина обновления визуального состояния.
	/// </summary>
	public enum VisualStateUpdateEvent
	{
		/// <summary>
		/// Обновление по таймеру.
		/// </summary>
		AutoRefresh,

		/// <summary>
		/// Обновление по запросу.
		/// </summary>
		ManualRefresh,

		/// <summary>
		/// Смена активной подсистемы.
		/// </summary>
		ChageActiveSubsytem,

		/// <summary>
		/// Смена активного окна.
		/// </summary>
		ChageActiveWindow,

		/// <summary>
		/// Смена контекста Клиента мультиподсистем.
		/// </summary>
		ChangeUnifiedClientContext,

		/// <summary>
		/// Смена приоритетов контекстов.
		/// </summary>
		RePrioritizeContexts,

		/// <summary>
		/// Сохранение активного состояния.
		/// </summary>
		SaveActiveState
	}

	/// <summary>
	/// Стадия обновления визуального состояния.
	/// </summary>
	public enum VisualStateUpdateStageEvent
	{
		/// <summary>
		/// Перед изменением.
		/// </summary>
		BeforeChange,

		/// <summary>
		/// После изменения.
		/// </summary>
		AfterChange,

		/// <summary>
		/// Одиночное изменение.
		/// </summary>
		SingleChange
	}

	/// <summary>
	/// Порядок приоритетов контекстов визуального состояния.
	/// </summary>
	public sealed class VisualStateContextPrioritySet
	{
		private readonly VisualStateContextType[] priorities;

		/// <summary>
		/// Порядок по умолчанию: окно, подсистема, Клиент мультиподсистем.
		/// </summary>
		public static VisualStateContextPrioritySet Default
		{
			get
			{
				return new VisualStateContextPrioritySet(VisualStateContextType.Window, VisualStateContextType.Subsystem,
					VisualStateContextType.UnifiedClient);
			}
		}

		/// <summary>
		/// Создает порядок приоритетов.
		/// </summary>
		public VisualStateContextPrioritySet(VisualStateContextType primary, VisualStateContextType secondary, VisualStateContextType tertiary)
		{
			priorities = new[] { primary, secondary, tertiary };
		}

		/// <summary>
		/// Типы контекстов по убыванию приоритета.
		/// </summary>
		public IEnumerable<VisualStateContextType> Priorities
		{
			get { return (VisualStateContextType[])priorities.Clone(); }
		}

		/// <summary>
		/// Копия порядка приоритетов.
		/// </summary>
		public VisualStateContextPrioritySet Clone()
		{
			return new VisualStateContextPrioritySet(priorities[0], priorities[1], priorities[2]);
		}
	}
}
