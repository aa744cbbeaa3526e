using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Practices.CompositeUI.Configuration
{
    /// <summary>
    /// A module entry: the assembly by file or by name, and the roles allowed to load it.
    /// </summary>
    public class ModuleInfo : IModuleInfo
    {
        private readonly List<string> allowedRoles = new List<string>();

        public ModuleInfo()
        {
        }

        public ModuleInfo(string assemblyFile)
        {
            AssemblyFile = assemblyFile;
        }

        public ModuleInfo(AssemblyName assemblyName)
        {
            AssemblyName = assemblyName;
        }

        public string AssemblyFile { get; set; }
        public AssemblyName AssemblyName { get; set; }
        public string UpdateLocation { get; set; }

        public IList<string> AllowedRoles
        {
            get { return allowedRoles; }
        }
    }
}
