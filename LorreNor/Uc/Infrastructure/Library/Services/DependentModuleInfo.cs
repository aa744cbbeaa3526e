/*
 * Holds one module entry read from a solution profile for the dependency-aware module loader. The
 * constructor settles the name once. Roles and dependencies are live lists that the profile
 * parsers fill after construction.
 */
using System.Collections.Generic;
using System.Reflection;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// A module entry of a solution profile: its assembly, name, allowed roles and the modules it
    /// depends on.
    /// </summary>
    public class DependentModuleInfo : IDependentModuleInfo
    {
        private readonly List<string> allowedRoles = new List<string>();
        private readonly List<string> dependencies = new List<string>();

        public DependentModuleInfo(string name, string assemblyFile, string assemblyName, string updateLocation)
        {
            AssemblyFile = assemblyFile;
            // An empty or null assembly name is stored as null rather than parsed; a malformed
            // non-empty one makes the AssemblyName constructor throw.
            AssemblyName = string.IsNullOrEmpty(assemblyName) ? null : new AssemblyName(assemblyName);
            UpdateLocation = updateLocation;
            // The name falls back in order: the given name, then the simple assembly name, then
            // the file. Example: name null and assembly name "Core, Culture=neutral" give "Core".
            Name = !string.IsNullOrEmpty(name) ? name
                : AssemblyName != null ? AssemblyName.Name
                : assemblyFile;
        }

        public string AssemblyFile { get; private set; }
        public AssemblyName AssemblyName { get; private set; }
        public string UpdateLocation { get; private set; }
        public string Name { get; private set; }

        public IList<string> AllowedRoles
        {
            get { return allowedRoles; }
        }

        public IList<string> Dependencies
        {
            get { return dependencies; }
        }
    }
}
