/*
 * Binds the shared internal options service to one subsystem id, so that subsystem handles its own
 * sets by short name only. Each member forwards to the id-taking overload, and AddDataContext also
 * loads the set's stored values at once.
 */
using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library
{
	class UcOptionsService : IUcOptionsService
	{
		private readonly IUcOptionsInternalService internalOptionsService;
		private readonly Guid subsystemId;

		public UcOptionsService(Guid subsystemId, IUcOptionsInternalService internalOptionsService)
		{
			this.internalOptionsService = internalOptionsService;
			this.subsystemId = subsystemId;
		}

		public int Count
		{
			// Throws KeyNotFoundException until the first AddDataContext for this id, because
			// GetCount indexes by id; Read() and Save() need the same.
			get { return internalOptionsService.GetCount(subsystemId); }
		}

		public void AddDataContext(OptionsDataContextBase context)
		{
			internalOptionsService.AddDataContext(subsystemId, context);
		}

		public OptionsDataContextBase Get(string name)
		{
			return internalOptionsService.Get(subsystemId, name);
		}


		public bool TryGet(string name, out OptionsDataContextBase options)
		{
			options = null;
			return internalOptionsService.TryGet(subsystemId, name, out options);
		}


		public IEnumerable<OptionsDataContextBase> GetAll()
		{
			return internalOptionsService.GetAll(subsystemId);
		}


		public void Read()
		{
			internalOptionsService.Read(subsystemId);
		}


		public void Read(string name)
		{
			internalOptionsService.Read(subsystemId, name);
		}


		public void Save()
		{
			internalOptionsService.Save(subsystemId);
		}


		public void Save(string name)
		{
			internalOptionsService.Save(subsystemId, name);
		}
	}
}
