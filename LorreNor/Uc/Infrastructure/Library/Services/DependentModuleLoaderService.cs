/*
 * Loads CompositeUI modules in dependency order. Load drops modules the current principal may not
 * use, loads each remaining assembly and records its name and dependencies. Order then sorts the
 * entries by a depth-first walk, so each dependency comes before its dependents, and the
 * assemblies are loaded into the work item in that order. Dependencies on modules loaded earlier
 * count as met. A cycle or an unknown dependency throws ModuleLoadException before any module of
 * the batch is loaded into the work item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Loads modules after the modules they depend on. Dependencies come from the profile entry
    /// (<see cref="IDependentModuleInfo"/>) or from the assembly's [ModuleDependency] attributes;
    /// a module whose allowed roles the current user has none of is skipped.
    /// </summary>
    public class DependentModuleLoaderService : ModuleLoaderService
    {
        public override void Load(WorkItem workItem, params IModuleInfo[] modules)
        {
            if (workItem == null) throw new ArgumentNullException("workItem");
            if (modules == null) throw new ArgumentNullException("modules");

            List<Entry> entries = new List<Entry>();
            foreach (IModuleInfo module in modules)
            {
                // Null and role-denied modules are left out of the batch. A listed module that
                // depends on one of them then fails in Visit, unless that module was already
                // loaded.
                if (module == null || !IsAllowed(module))
                    continue;
                Assembly assembly = LoadAssembly(module);
                IDependentModuleInfo dependent = module as IDependentModuleInfo;
                // The profile's name is preferred; without one, the base loader derives the name
                // from the assembly.
                string name = dependent != null && !string.IsNullOrEmpty(dependent.Name)
                    ? dependent.Name : GetModuleName(assembly);
                // A profile entry's dependency list is used even when empty. Only modules without
                // a profile entry have their [ModuleDependency] attributes read.
                IList<string> dependencies = dependent != null
                    ? dependent.Dependencies : ModuleMetadataReflectionHelper.GetModuleDependencies(assembly);
                entries.Add(new Entry(name, assembly, dependencies));
            }

            // Ordinal comparison: names that differ only in case are different modules.
            HashSet<string> loadedNames = new HashSet<string>(LoadedModules.Select(m => m.Name), StringComparer.Ordinal);
            foreach (Entry entry in Order(entries, loadedNames))
                Load(workItem, entry.Assembly);
        }

        private static bool IsAllowed(IModuleInfo module)
        {
            // A module with no listed roles is open to every user.
            if (module.AllowedRoles == null || module.AllowedRoles.Count == 0)
                return true;
            // With roles listed, the current principal must be in at least one of them; with no
            // principal at all, the module is denied.
            return Thread.CurrentPrincipal != null && module.AllowedRoles.Any(role => Thread.CurrentPrincipal.IsInRole(role));
        }

        /// <summary>
        /// Topological sort. Example: with entries A (needs B) and B, Visit(A) first visits B and
        /// adds it, then adds A; the later Visit(B) returns at once because B is done.
        /// </summary>
        private static List<Entry> Order(List<Entry> entries, HashSet<string> alreadyLoaded)
        {
            Dictionary<string, Entry> byName = new Dictionary<string, Entry>(StringComparer.Ordinal);
            // A later entry with the same name replaces the earlier one for lookup, but both stay
            // in entries and are visited and loaded.
            foreach (Entry entry in entries)
                byName[entry.Name] = entry;

            List<Entry> ordered = new List<Entry>();
            HashSet<Entry> done = new HashSet<Entry>();
            HashSet<Entry> visiting = new HashSet<Entry>();
            foreach (Entry entry in entries)
                Visit(entry, byName, alreadyLoaded, done, visiting, ordered);
            return ordered;
        }

        private static void Visit(Entry entry, Dictionary<string, Entry> byName, HashSet<string> alreadyLoaded,
                                  HashSet<Entry> done, HashSet<Entry> visiting, List<Entry> ordered)
        {
            if (done.Contains(entry))
                return;
            // visiting holds the chain currently being walked. Meeting one of its entries again
            // means a cycle, for example A needs B and B needs A.
            if (!visiting.Add(entry))
                throw new ModuleLoadException(string.Format(CultureInfo.CurrentCulture,
                    "The module '{0}' depends on itself through its dependencies.", entry.Name));
            foreach (string dependency in entry.Dependencies)
            {
                Entry required;
                // A dependency listed in this batch is visited first. Any other dependency must be
                // among the modules already loaded.
                if (byName.TryGetValue(dependency, out required))
                    Visit(required, byName, alreadyLoaded, done, visiting, ordered);
                else if (!alreadyLoaded.Contains(dependency))
                    throw new ModuleLoadException(string.Format(CultureInfo.CurrentCulture,
                        "The module '{0}' depends on the module '{1}', which is neither listed nor loaded.", entry.Name, dependency));
            }
            // The entry is marked done and appended only after all its dependencies were appended.
            // This post-order is what puts dependencies first.
            visiting.Remove(entry);
            done.Add(entry);
            ordered.Add(entry);
        }

        private sealed class Entry
        {
            public Entry(string name, Assembly assembly, IList<string> dependencies)
            {
                Name = name;
                Assembly = assembly;
                // A null dependency list becomes an empty one, so Visit can iterate without a
                // check.
                Dependencies = dependencies ?? new List<string>();
            }

            public string Name { get; private set; }
            public Assembly Assembly { get; private set; }
            public IList<string> Dependencies { get; private set; }
        }
    }
}
