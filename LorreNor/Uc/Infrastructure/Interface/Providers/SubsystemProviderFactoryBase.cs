/*
 * Base for subsystem provider factories: each holds the subsystem instance info it was built with
 * and creates an ISubsystemInstanceProvider through CreateProvider. The type is tagged for the
 * UcSubsystemFactories catalog group with a singleton policy for service and handler purposes.
 */
using System.Windows.Forms;
using LorreNor.Catalog;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace LorreNor.Uc.Infrastructure.Interface.Providers
{
	[LogicalCatalogGroupBaseItem("UcSubsystemFactories", LogicalCatalogGroupItemPolicy.Singleton, (CatalogPurposeMask.Service | CatalogPurposeMask.Handler))]
	public abstract class SubsystemProviderFactoryBase
	{
		private readonly SubsystemInstanceInfoContext instanceInfo;

		/// <summary>
		/// instanceInfo is stored without a null check, so InstanceInfo returns whatever the
		/// subclass passed.
		/// </summary>
		protected SubsystemProviderFactoryBase(SubsystemInstanceInfoContext instanceInfo)
		{
			this.instanceInfo = instanceInfo;
		}

		public SubsystemInstanceInfoContext InstanceInfo
		{
			get { return instanceInfo; }
		}

		/// <summary>
		/// Being internal and abstract, it can only be overridden inside this assembly, so no
		/// concrete subclass can exist outside it.
		/// </summary>
		internal abstract ISubsystemInstanceProvider CreateProvider();
	}
}
