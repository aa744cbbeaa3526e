/*
 * Gives a caller a view of the shared internal options service fixed to one virtual subsystem id,
 * through both the private and the ordinary options interfaces. Each member forwards to the
 * matching id-taking overload, so sets added here are stored, read and saved exactly like any
 * subsystem's, in files named after that id's subsystem Name.
 */
using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library
{
	class UcOptionsPrivateService : IUcOptionsPrivateService, IUcOptionsService
	{
		private readonly IUcOptionsInternalService internalOptionsService;
		private readonly Guid virtualSubsystemId;

		public UcOptionsPrivateService(Guid virtualSubsystemId, IUcOptionsInternalService internalOptionsService)
		{
			this.internalOptionsService = internalOptionsService;
			this.virtualSubsystemId = virtualSubsystemId;
		}

		#region IUcOptionsService Members

		public int Count
		{
			// GetCount indexes by id directly, so this throws KeyNotFoundException until a set has
			// been added for the id; Read() and Save() share that requirement.
			get { return internalOptionsService.GetCount(virtualSubsystemId); }
		}

		public void AddDataContext(OptionsDataContextBase context)
		{
			internalOptionsService.AddDataContext(virtualSubsystemId, context);
		}

		public OptionsDataContextBase Get(string name)
		{
			return internalOptionsService.Get(virtualSubsystemId, name);
		}

		public bool TryGet(string name, out OptionsDataContextBase options)
		{
			return internalOptionsService.TryGet(virtualSubsystemId, name, out options);
		}

		public IEnumerable<OptionsDataContextBase> GetAll()
		{
			return internalOptionsService.GetAll(virtualSubsystemId);
		}

		public void Read()
		{
			internalOptionsService.Read(virtualSubsystemId);
		}

		public void Read(string name)
		{
			internalOptionsService.Read(virtualSubsystemId, name);
		}

		public void Save()
		{
			internalOptionsService.Save(virtualSubsystemId);
		}

		public void Save(string name)
		{
			internalOptionsService.Save(virtualSubsystemId, name);
		}

		#endregion
	}
}
