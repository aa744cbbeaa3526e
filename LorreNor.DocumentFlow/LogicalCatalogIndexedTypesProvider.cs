using System;
using LorreNor.Catalog.Providers.TypeProvider;

namespace LorreNor.DocumentFlow
{
	/// <summary>ILogicalCatalogIndexedTypesProvider implementation for DocumentFlow components.
	/// It returns list off standard roles in currently assempled LorreNor.DocumentFlow.Contract.dll.
	/// </summary>
	public sealed class LogicalCatalogIndexedTypesProvider : ILogicalCatalogIndexedTypesProvider
	{
		private static readonly Type[] AllRoles = new[] { 
				typeof(IDummyAttachProvider),
				typeof(SignatureTokenContent),
				typeof(AttachTokenContent),
				typeof(AttachItemToken),
				typeof(IDocumentFlowRestService),
			};

		/// <inheritdoc/>
		public Type[] GetTypes(string roleName)
		{
			// roleName is ignored, and every call returns the same shared array, so changing it
			// changes every later result.
			return AllRoles;
		}
	}

}
