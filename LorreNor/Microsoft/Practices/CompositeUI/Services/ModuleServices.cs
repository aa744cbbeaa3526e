/*
 * Loads module assemblies into a work item and runs their modules. Entries become assemblies
 * first, by assembly name when one is given, else by file, with relative paths resolved against
 * the application base directory; any load failure comes out as ModuleLoadException. For each
 * assembly not yet recorded, the work item builds every concrete exported IModule class. The
 * modules then run in two passes: all AddServices calls first, then, per assembly, each Load call,
 * followed by a record in the loaded list and a ModuleLoaded event. The loaded list is the shared
 * state: it decides which assemblies are skipped, and each access to it is locked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Utility;

namespace Microsoft.Practices.CompositeUI.Services
{
    /// <summary>
    /// Lists the modules an application loads.
    /// </summary>
    public interface IModuleEnumerator
    {
        IModuleInfo[] EnumerateModules();
    }

    /// <summary>
    /// Loads modules into a work item: builds their <see cref="IModule"/> classes there, lets all of
    /// them add their services, then loads them.
    /// </summary>
    public interface IModuleLoaderService
    {
        event EventHandler<DataEventArgs<LoadedModuleInfo>> ModuleLoaded;
        IList<LoadedModuleInfo> LoadedModules { get; }
        void Load(WorkItem workItem, params IModuleInfo[] modules);
        void Load(WorkItem workItem, params Assembly[] assemblies);
    }

    /// <summary>
    /// The record kept for one loaded assembly: its name as GetModuleName reports it, and the
    /// modules built from it.
    /// </summary>
    public class LoadedModuleInfo
    {
        public LoadedModuleInfo(Assembly assembly, string name, IList<IModule> modules)
        {
            Assembly = assembly;
            Name = name;
            // ReadOnlyCollection wraps the given list rather than copying it, so the list handed
            // in must not be changed afterwards.
            Modules = new ReadOnlyCollection<IModule>(modules);
        }

        public Assembly Assembly { get; private set; }
        public string Name { get; private set; }
        public ReadOnlyCollection<IModule> Modules { get; private set; }
    }

    [Serializable]
    public class ModuleLoadException : Exception
    {
        public ModuleLoadException()
        {
        }

        public ModuleLoadException(string message)
            : base(message)
        {
        }

        public ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ModuleLoadException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Loads module assemblies in the order given; an assembly already loaded is skipped.
    /// </summary>
    public class ModuleLoaderService : IModuleLoaderService
    {
        /// <summary>
        /// Records are kept in the order assemblies finished loading, and every read and write
        /// locks on this list.
        /// </summary>
        private readonly List<LoadedModuleInfo> loadedModules = new List<LoadedModuleInfo>();

        public event EventHandler<DataEventArgs<LoadedModuleInfo>> ModuleLoaded;

        public IList<LoadedModuleInfo> LoadedModules
        {
            // Returns a read-only wrapper over the live list, not a snapshot, so records added
            // later also show through it.
            get { lock (loadedModules) return loadedModules.AsReadOnly(); }
        }

        public virtual void Load(WorkItem workItem, params IModuleInfo[] modules)
        {
            Guard.ArgumentNotNull(workItem, "workItem");
            Guard.ArgumentNotNull(modules, "modules");
            // Every entry is loaded before any module is built, so one failing entry throws
            // ModuleLoadException and nothing from this call is built.
            Load(workItem, modules.Select(LoadAssembly).ToArray());
        }

        public void Load(WorkItem workItem, params Assembly[] assemblies)
        {
            Guard.ArgumentNotNull(workItem, "workItem");
            Guard.ArgumentNotNull(assemblies, "assemblies");
            List<KeyValuePair<Assembly, List<IModule>>> built = new List<KeyValuePair<Assembly, List<IModule>>>();
            foreach (Assembly assembly in assemblies)
            {
                // Null assemblies, and assemblies already recorded by an earlier call, are
                // skipped.
                if (assembly == null || IsLoaded(assembly))
                    continue;
                List<IModule> modules = new List<IModule>();
                foreach (Type type in GetModuleTypes(assembly))
                    modules.Add((IModule)workItem.Items.AddNew(type));
                built.Add(new KeyValuePair<Assembly, List<IModule>>(assembly, modules));
            }

            // Every module adds its services before any of them loads, so a module's Load can use
            // the services of the others.
            foreach (KeyValuePair<Assembly, List<IModule>> pair in built)
                foreach (IModule module in pair.Value)
                    module.AddServices();

            // If a module's Load throws, this loop stops; that assembly and the ones after it stay
            // unrecorded, although their services were already added.
            foreach (KeyValuePair<Assembly, List<IModule>> pair in built)
            {
                foreach (IModule module in pair.Value)
                    module.Load();
                LoadedModuleInfo info = new LoadedModuleInfo(pair.Key, GetModuleName(pair.Key), pair.Value);
                lock (loadedModules)
                    loadedModules.Add(info);
                // The handler is copied to a local, so an unsubscribe between the null check and
                // the call cannot leave a null delegate to invoke.
                EventHandler<DataEventArgs<LoadedModuleInfo>> handler = ModuleLoaded;
                if (handler != null)
                    handler(this, new DataEventArgs<LoadedModuleInfo>(info));
            }
        }

        protected bool IsLoaded(Assembly assembly)
        {
            lock (loadedModules)
                return loadedModules.Any(m => m.Assembly == assembly);
        }

        protected static string GetModuleName(Assembly assembly)
        {
            ModuleAttribute attribute = (ModuleAttribute)Attribute.GetCustomAttribute(assembly, typeof(ModuleAttribute));
            // A ModuleAttribute name wins; without one, the simple name is used, e.g. "Orders" for
            // an assembly whose full name starts "Orders, Version=…".
            return attribute != null ? attribute.Name : assembly.GetName().Name;
        }

        protected static Assembly LoadAssembly(IModuleInfo module)
        {
            Guard.ArgumentNotNull(module, "module");
            try
            {
                // AssemblyFile is consulted only when AssemblyName is null.
                if (module.AssemblyName != null)
                    return Assembly.Load(module.AssemblyName);
                string file = module.AssemblyFile;
                if (string.IsNullOrEmpty(file))
                    throw new ModuleLoadException("The module entry names no assembly.");
                // For example, with a base directory of "C:\App\", the entry "Modules\Orders.dll"
                // loads "C:\App\Modules\Orders.dll".
                if (!Path.IsPathRooted(file))
                    file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
                return Assembly.LoadFrom(file);
            }
            catch (Exception ex) when (!(ex is ModuleLoadException))
            {
                // The filter lets the ModuleLoadException raised above pass through unwrapped; any
                // other exception is wrapped with the entry's name, or its file when it has no
                // name.
                throw new ModuleLoadException(string.Format(CultureInfo.CurrentCulture,
                    "The module assembly {0} could not be loaded.", (object)module.AssemblyName ?? module.AssemblyFile), ex);
            }
        }

        private static IEnumerable<Type> GetModuleTypes(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetExportedTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // If some types fail to load, the types that did load still count; the null slots
                // for the failed ones are dropped.
                types = ex.Types.Where(t => t != null).ToArray();
            }
            // Only concrete classes implementing IModule qualify, so interfaces, abstract bases
            // and structs are never built.
            return types.Where(t => t.IsClass && !t.IsAbstract && typeof(IModule).IsAssignableFrom(t));
        }
    }
}
