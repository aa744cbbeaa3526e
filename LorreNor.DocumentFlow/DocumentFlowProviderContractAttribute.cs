using System;
using LorreNor.Catalog;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Provider service interface contract.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface, Inherited = false, AllowMultiple = false)]
	public sealed class DocumentFlowProviderContractAttribute : LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// Create instance.
		/// </summary>
		/// <param name="name">Provider contract name.</param>
		public DocumentFlowProviderContractAttribute(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Provider contract name.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// The constructor never sets Kind, so it stays null until code in this assembly assigns
		/// it.
		/// </summary>
		internal string Kind { get; set; }
	}
}
