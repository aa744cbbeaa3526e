/*
 * Holds the string keys for the provider catalog: group names, item type names, and the filter
 * names used to query providers and their contracts. Provider and contract filters both use the
 * key "Name" for the provider name.
 */
namespace LorreNor.DocumentFlow.Catalog
{
	public static class DocumentFlowProviderCatalogConstants
	{
		public const string DfProvidersGroupName = "DfProviders";
		public const string DfProviderContractsGroupName = "DfProviderContracts";
		public const string DfProviderItemTypeName = "DfProvider";
		public const string DfProviderContractItemTypeName = "DfProviderContract";

		public static class ProviderFilterNames
		{
			public const string ProviderName = "Name";
			public const string ProviderKind = "Kind";
		}

		public static class ContractFilterNames
		{
			public const string TypeNamespace = "TNS";
			public const string TypeName = "TN";
			public const string ProviderName = "Name";
		}
	}
}
