namespace Microsoft.Practices.CompositeUI
{
	using LorreNor.Catalog;

	/// <summary>
	/// Logical catalog group item UcModules, limited to one item per purpose for the Mobile and
	/// Warehouse purposes. AddServices registers the services this module makes public; only those
	/// are visible to others.
	/// </summary>
	[LogicalCatalogGroupBaseItem("UcModules", LogicalCatalogGroupItemPolicy.UniqueForPurpose, CatalogPurposeMask.Mobile | CatalogPurposeMask.Warehouse)]
	public interface IModule
	{
		/// <summary>
		/// This method is intended to allow registration of services in the <see cref="WorkItem.Services"/> collection.
		/// Only this services will be available to public for the module.
		/// </summary>
		void AddServices();

		/// <summary>
		/// This method is called when a <see cref="Module"/> is loaded into the application. Submodules will initialize after the parent module has been initialized.
		/// </summary>
		void Load();
	}
}
