/*
 * Binds `IUcSubsystemIntegrationService` to one subsystem. It holds that subsystem's private id
 * and forwards each call to the shared internal service with the id added, so code inside the
 * subsystem never passes its own id. The members are explicit interface implementations, reachable
 * only through the interface. Argument checks and result reporting are left to the internal
 * service.
 */
using System;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
	internal class UcSubsystemIntegrationService : IUcSubsystemIntegrationService
	{
		/// <summary>
		/// Identifies the calling subsystem in every forwarded call; its integration references
		/// decide how names are resolved.
		/// </summary>
		private readonly Guid privateSubsystemId;
		private readonly IUcSubsystemIntegrationInternalService ucSubsystemIntegrationInternalService;

		public UcSubsystemIntegrationService(Guid privateSubsystemId, IUcSubsystemIntegrationInternalService ucSubsystemIntegrationInternalService)
		{
			// Checked once here so the forwarding members can call the internal service without
			// checks.
			if (ucSubsystemIntegrationInternalService == null) throw new ArgumentNullException("ucSubsystemIntegrationInternalService");
			this.privateSubsystemId = privateSubsystemId;
			this.ucSubsystemIntegrationInternalService = ucSubsystemIntegrationInternalService;
		}

		#region public IUcSubsystemIntegrationService Members

		bool IUcSubsystemIntegrationService.HasSubsystem(string subsystemIntegrationName)
		{
			return ucSubsystemIntegrationInternalService.HasSubsystem(privateSubsystemId, subsystemIntegrationName);
		}

		bool IUcSubsystemIntegrationService.HasPublishedNavigationNode(string subsystemIntegrationName, string nodePublicName)
		{
			return ucSubsystemIntegrationInternalService.HasPublishedNavigationNode(privateSubsystemId, subsystemIntegrationName, nodePublicName);
		}

		bool IUcSubsystemIntegrationService.TryGetPublishedNavigationNode(string subsystemIntegrationName, string nodePublicName, out NavigationNodePublishInfo node)
		{
			return ucSubsystemIntegrationInternalService.TryGetPublishedNavigationNode(privateSubsystemId, subsystemIntegrationName,
				nodePublicName, out node);
		}

		bool IUcSubsystemIntegrationService.TryExecuteNavigationNode(NavigationNodeExecutingPack executionPack)
		{
			// Validation of the pack, logging of failures and the `Successed` flag all come from
			// the internal service.
			return ucSubsystemIntegrationInternalService.TryExecuteNavigationNode(privateSubsystemId, executionPack);
		}

		#endregion
	}
}
