using System;
using LorreNor.Catalog.Providers;
using LorreNor.GenericPlatform.Communication;

namespace LorreNor.CatalogIndex
{
	/// <summary>
	/// Реализация провайдара логического каталаога для возвращения предопределенных имен типов, чьи экземляры
	/// могут быть индесированны в каталоге.
	/// </summary>
	/// <remarks>
	/// Для исключения ложных срабатываний и неоднозначных ситуаций поставка типов реализована и реализует контракт <see cref="ILogicalCatalogIndexedTypesProviderBase"/>,
	/// а не <see cref="ILogicalCatalogIndexedTypesProvider"/>.
	/// Данный класс является потокобезопасным.
	/// </remarks>
	public sealed class LogicalCatalogIndexedTypeProvider : ILogicalCatalogIndexedTypesProviderBase
	{
		/// <summary>
		/// The same single-element array is returned for every role name. It is a shared static
		/// instance, so a caller that modifies it changes the result for everyone.
		/// </summary>
		private static readonly Type[] AllRoles = { typeof (IServiceContractSupplierExtensibility) };

		/// <inheritdoc/>
		public Type[] GetTypes(string roleName)
		{
			// roleName is ignored, so any role, including null, gets the same types.
			return AllRoles;
		}
    }
}
