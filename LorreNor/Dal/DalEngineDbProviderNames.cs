namespace LorreNor.Dal
{
    /// <summary>
    /// Full ADO.NET provider names with short aliases used in configuration.
    /// </summary>
    public static class DalEngineDbProviderNames
    {
        /// <summary> Наименование DB-провайдера Oracle. </summary>
        public const string OracleProviderName = "Oracle.DataAccess.Client";

        /// <summary> Сокращенное наименование DB-провайдера Oracle. </summary>
        public const string OracleProviderShortName = "oracle";

        /// <summary> Наименование DB-провайдера Oracle. </summary>
        public const string OracleNixProviderName = "Oracle.ManagedDataAccess.Client";

        /// <summary> Сокращенное наименование DB-провайдера Oracle. </summary>
        public const string OracleNixProviderShortName = "oracle";

        /// <summary> Наименование DB-провайдера Microsoft SQL Server. </summary>
        public const string MsSqlProviderName = "System.Data.SqlClient";

        /// <summary> Сокращенное наименование DB-провайдера Microsoft SQL Server. </summary>
        public const string MsSqlProviderShortName = "sql";

        /// <summary> Наименование DB-провайдера Teradata. </summary>
        public const string TeradataProviderName = "Teradata.Client.Provider";

        /// <summary> Сокращенное наименование DB-провайдера Teradata. </summary>
        public const string TeradataProviderShortName = "teradata";

        /// <summary> Наименование DB-провайдера PostgreSQL. </summary>
        public const string PostgreSqlProviderName = "Npgsql";

        /// <summary> Сокращенное наименование DB-провайдера PostgreSQL. </summary>
        public const string PostgreSqlProviderShortName = "postgresql";
    }
}
