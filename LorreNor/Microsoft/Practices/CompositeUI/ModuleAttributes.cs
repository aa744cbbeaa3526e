using System;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// Names the module an assembly holds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class ModuleAttribute : Attribute
    {
        public ModuleAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// Names a module the assembly's module must be loaded after.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
