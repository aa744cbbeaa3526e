/*
 * Returns the same one-element array, holding only IAttachProviderInternal, for every role name;
 * the argument is never read.
 */
using System;
using LorreNor.Catalog.Providers.TypeProvider;

namespace LorreNor.DocumentFlow.Catalog
{
	public sealed class LogicalCatalogIndexedTypesProvider : ILogicalCatalogIndexedTypesProvider
	{
		public Type[] GetTypes(string roleName)
		{
			return AllRoles;
		}
		static readonly Type[] AllRoles = new Type[] { typeof(IAttachProviderInternal) };
	}
}
