/*
 * Holds the string keys that name record provider catalog groups, item types and base type names,
 * with nested classes for the filter names applied to contracts and to providers.
 */
namespace LorreNor.RecordProviderInfrastructure.Catalog
{
    /// <summary>
    /// Константы каталога провайдеров записей.
    /// </summary>
    public static class RecordProviderCatalogConstants
    {
        /// <summary>
        /// Being const, these strings are copied into calling assemblies at compile time, so
        /// changing a value needs every referencing assembly rebuilt.
        /// </summary>
        public const string RecordProvidersGroupName = "RecordProviders";
        public const string RecordProviderContractsGroupName = "RecordProviderContracts";
        public const string RecordProviderItemTypeName = "RecordProvider";
        public const string RecordProviderContractItemTypeName = "RecordProviderContract";
        public const string ServerRecordProviderBaseTypeName = "ServerRecordProvider";
        public const string ClientRecordProviderBaseTypeName = "ClientRecordProvider";

        /// <summary>
        /// Имена фильтров контрактов.
        /// </summary>
        public static class ContractFilterNames
        {
            /// <summary>
            /// Contract filter names are short codes, TNS for the type namespace and TN for the
            /// type name.
            /// </summary>
            public const string TypeNamespace = "TNS";
            public const string TypeName = "TN";
        }

        /// <summary>
        /// Имена фильтров провайдеров.
        /// </summary>
        public static class ProviderFilterNames
        {
            /// <summary>
            /// Provider filter names, unlike the contract codes, are full words.
            /// </summary>
            public const string ProviderName = "Name";
            public const string ProviderKind = "Kind";
        }
    }
}
