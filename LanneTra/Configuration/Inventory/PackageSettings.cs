/*
 * Names a package and its version; an instance made with the parameterless constructor, or with a
 * null name, counts as empty.
 */
namespace LanneTra.Configuration.Inventory
{
    internal sealed class PackageSettings
    {
        public PackageSettings()
        {
        }

        public PackageSettings(string packageName, string packageVersion)
        {
            PackageName = packageName;
            PackageVersion = packageVersion;
        }

        public string PackageName { get; }

        public string PackageVersion { get; }

        public bool IsEmpty
        {
            // Only the name is checked: new PackageSettings(null, "1.0") is empty, while a name
            // with a null version is not.
            get { return PackageName == null; }
        }
    }
}
