using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Utility;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Обертка над WorkItemом.
	/// Предоставляет возможность реализовывать интерфейсы изолированного рабочего узла
	/// методами текущего экземпляра WorkItem
	/// </summary>
	sealed internal class GenericPlatformSandboxEnviPrivateWorkItem : Uc.Cab.Extension.IsolatedWorkItem
	{
		#region Types

		/// <summary>
		/// Сервис рабочего узла
		/// </summary>
		private class WorkItemService : ICurrentWorkItemService
		{
			/// <summary>
			/// Holds the work item handed to it; GetWorkItem always returns this same instance.
			/// </summary>
			private readonly WorkItem workItem;

			public WorkItemService(WorkItem workItem)
			{
				this.workItem = workItem;
			}

			public WorkItem GetWorkItem()
			{
				return workItem;
			}
		}

		#endregion


		#region Methods

		/// <summary>
		/// Регистрирует службу текущего рабочего узла и группу окон,
		/// после чего запрещает создание окон.
		/// </summary>
		/// <param name="message">Сообщение при попытке создания окна</param>
		internal void DenyCreateWindow(string message = DenyCreateWindowMessage)
		{
			// Registered before the window-group factory runs, so the group service built from
			// this Services collection can resolve the current work item.
			ICurrentWorkItemService icurrentWorkItemService = new WorkItemService(this);
			Services.Add(icurrentWorkItemService);
			// The factory is taken from this work item's services; if it is not registered, Get
			// returns null or throws and no window group is created.
			WindowGroup = Services.Get<IWindowGroupServiceFactory>().RegisterWindowGroupService(Services);
			// Creation is denied only after the group exists, because the ban is applied to that
			// group rather than to the work item.
			WindowGroup.DenyCreateWindow(message);
		}

		#endregion


		#region Constants

		/// <summary>
		/// Cообщение в случае запрета создания окна
		/// </summary>
		public const string DenyCreateWindowMessage = "Создание окон в текущем состоянии запрещено.";

		#endregion


		#region Properties

		/// <summary>
		/// Запись о группе служб объединяющих окна
		/// </summary>
		internal IWindowGroupService WindowGroup { get; private set; }

		#endregion


		#region Initialize

		public GenericPlatformSandboxEnviPrivateWorkItem()
			: base()
		{
			
		}

		#endregion
	}
}
