/*
 * Loads a module's assembly and reads the module name and dependency list declared on it as
 * assembly attributes. GetModuleAssembly loads by AssemblyName when the module info has one, and
 * otherwise by file path. A relative path is first made absolute against the application base
 * directory and then passed to Assembly.LoadFrom. The name and dependency readers work on an
 * already loaded assembly and load nothing themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    public static class ModuleMetadataReflectionHelper
    {
        /// <summary>
        /// A rooted path comes back unchanged; a relative one such as "Modules\A.dll" becomes the
        /// application base directory joined with "Modules\A.dll".
        /// </summary>
        private static string GetModulePath(string assemblyFile)
        {
            //to absolute path of the bin
            if (!Path.IsPathRooted(assemblyFile))
                assemblyFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyFile);
            return assemblyFile;
        }

        private static Assembly LoadAssembly(string assemblyFile)
        {
            if (String.IsNullOrEmpty(assemblyFile)) throw new ArgumentNullException("assemblyFile");

            assemblyFile = GetModulePath(assemblyFile);

            FileInfo assemblyFileInfo = new FileInfo(assemblyFile);
            Assembly moduleAssembly = Assembly.LoadFrom(assemblyFileInfo.FullName);

            return moduleAssembly;
        }

        private static Assembly LoadAssembly(AssemblyName assemblyName)
        {
            if (assemblyName == null) throw new ArgumentNullException("assemblyName");

            return Assembly.Load(assemblyName);
        }

        public static Assembly GetModuleAssembly(IModuleInfo module)
        {
            if (module == null) throw new ArgumentNullException("module");

            // AssemblyName takes precedence, so AssemblyFile is only read when AssemblyName is
            // null; a null or empty file then throws ArgumentNullException.
            return module.AssemblyName != null ? LoadAssembly(module.AssemblyName) : LoadAssembly(module.AssemblyFile);
        }

        public static string GetModuleName(Assembly assembly)
        {
            Object[] attributes = assembly.GetCustomAttributes(typeof(ModuleAttribute), false);
            // Only the first ModuleAttribute is read, and null comes back when the assembly has
            // none.
            foreach (ModuleAttribute moduleAttribute in attributes)
            {
                return moduleAttribute.Name;
            }
            return null;
        }

        public static IList<string> GetModuleDependencies(Assembly assembly)
        {
            // Inherited attributes are skipped, and an assembly with no dependency attributes
            // yields an empty list rather than null.
            return (from ModuleDependencyAttribute module in assembly.GetCustomAttributes(typeof (ModuleDependencyAttribute), false)
                    select module.Name).ToList();
        }
    }
}
