using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Interface
{
	/// <summary>
	/// Базовый класс презентера представления.
	/// </summary>
	/// <typeparam name="TView">Тип представления.</typeparam>
	public abstract class Presenter<TView>
	{
		/// <summary>
		/// Рабочий элемент, в котором создан презентер.
		/// </summary>
		[ServiceDependency]
		public WorkItem WorkItem { get; set; }

		/// <summary>
		/// Представление презентера.
		/// </summary>
		public TView View { get; set; }

		/// <summary>
		/// Сервис сообщений пользователю рабочего элемента.
		/// </summary>
		protected IUcMessageService UcMessageService
		{
			get { return WorkItem.Services.Get<IUcMessageService>(true); }
		}

		/// <summary>
		/// Журнал событий рабочего элемента.
		/// </summary>
		protected IUcEventLogService UcEventLogService
		{
			get { return WorkItem.Services.Get<IUcEventLogService>(true); }
		}
	}
}
