// ReSharper disable once CheckNamespace
internal class DBConstHelper
{
    /// <summary>
    /// Compile-time constants: referencing code embeds these strings directly, so edits take effect
    /// only after recompiling.
    /// </summary>
    public const string BsUdtSchemeName = "CSC_BLOB_STORAGE";
    public const string RosiUdtSchemeName = "CSC_ROSI_OBJECT";
    public const string TsUdtSchemeName = "CSC_MTR_TS";
    public const string PFSchemeName = "CSC_PROCESSFLOW";
}
