/*
 * A sandbox public work item that, during initialization, registers itself as the current work
 * item and gets its own window group. SmartInitializeWorkItem runs the base setup first. It then
 * adds a service that returns this work item. Finally it asks the IWindowGroupServiceFactory found
 * in its services to register a window group. DenyCreateWindow forwards to that group, so it
 * depends on initialization having run.
 */
namespace LorreNor.GenericPlatform
{
	using System;

	using LorreNor.GenericHost;
	using LorreNor.Uc.Cab.Extension;
	using LorreNor.Uc.Infrastructure.Interface.Services;
	using Microsoft.Practices.CompositeUI;


	internal sealed class GenericPlatformSandboxEnviPublicWorkItem : IsolatedWorkItem
	{
		public const string DenyCreateWindowMessage = "Создание окон в текущем состоянии запрещено.";


		internal IWindowGroupService WindowGroup { get; private set; }


		internal override void SmartInitializeWorkItem(WorkItem parentWorkItem, string id, IServiceProvider serviceProvider)
		{
			base.SmartInitializeWorkItem(parentWorkItem, id, serviceProvider);

			ICurrentWorkItemService workItemService = new GenericPlatformSandboxEnviPublicWorkItem.WorkItemService(this);

			// идентификация сервиса
			this.Services.Add(workItemService);

			// подключение своей группы окон
			this.WindowGroup = this.Services.Get<IWindowGroupServiceFactory>()
				.RegisterWindowGroupService(this.Services);
		}


		/// <summary>
		/// Without an argument, the group is given the default message constant above.
		/// </summary>
		internal void DenyCreateWindow(string message = GenericPlatformSandboxEnviPublicWorkItem.DenyCreateWindowMessage)
		{
			this.WindowGroup.DenyCreateWindow(message);
		}


		/// <summary>
		/// Returns the work item it was built with and holds no other state.
		/// </summary>
		class WorkItemService : ICurrentWorkItemService
		{
			readonly WorkItem workItem;


			public WorkItemService(WorkItem workItem)
			{
				this.workItem = workItem;
			}


			public WorkItem GetWorkItem()
			{
				return this.workItem;
			}
		}
	}
}
