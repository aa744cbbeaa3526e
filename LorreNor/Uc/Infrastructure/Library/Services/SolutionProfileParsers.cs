/*
 * Parse CompositeUI solution profile XML into module entries for the dependency-aware loader. Both
 * parsers deserialize through XmlValidationHelper with a schema name and namespace, then map each
 * module element to a DependentModuleInfo with its allowed roles. Version 1 elements carry no
 * module name or dependencies. Version 2 adds explicit module dependencies and expands section
 * dependencies into module names in a second pass.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI.Configuration;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Reads a version 1 solution profile: a flat list of modules with their roles.
    /// </summary>
    public class SolutionProfileV1Parser : ISolutionProfileParser
    {
        public const string Namespace = "http://schemas.microsoft.com/pag/cab-profile";

        public IModuleInfo[] Parse(string xml)
        {
            SolutionProfileV1.SolutionProfileElement profile =
                XmlValidationHelper.DeserializeXml<SolutionProfileV1.SolutionProfileElement>(xml, "SolutionProfileV1", Namespace);
            List<IModuleInfo> result = new List<IModuleInfo>();
            // A profile without modules gives an empty array, not null.
            if (profile.Modules == null)
                return result.ToArray();
            foreach (SolutionProfileV1.ModuleInfoElement element in profile.Modules)
            {
                // The name is passed as null, so the entry is named from its assembly name or,
                // failing that, its file.
                DependentModuleInfo info = new DependentModuleInfo(null, element.AssemblyFile, element.AssemblyName, element.UpdateLocation);
                if (element.Roles != null)
                    foreach (SolutionProfileV1.RoleElement role in element.Roles)
                        info.AllowedRoles.Add(role.Allow);
                result.Add(info);
            }
            return result.ToArray();
        }
    }

    /// <summary>
    /// Reads a version 2 solution profile: modules grouped in sections. A module depends on the
    /// modules it names and on every module of the sections its section depends on.
    /// </summary>
    public class SolutionProfileV2Parser : ISolutionProfileParser
    {
        public const string Namespace = "http://schemas.microsoft.com/pag/cab-profile/2.0";

        public IModuleInfo[] Parse(string xml)
        {
            SolutionProfileV2.SolutionProfileElement profile =
                XmlValidationHelper.DeserializeXml<SolutionProfileV2.SolutionProfileElement>(xml, "SolutionProfileV2", Namespace);
            List<IModuleInfo> result = new List<IModuleInfo>();
            // A profile without sections gives an empty array.
            if (profile.Section == null)
                return result.ToArray();

            // Maps a section name to its module names. It is filled completely in the first pass,
            // so a section can depend on a section listed after it.
            Dictionary<string, List<string>> sectionModules = new Dictionary<string, List<string>>();
            List<KeyValuePair<SolutionProfileV2.SectionElement, DependentModuleInfo>> modules =
                new List<KeyValuePair<SolutionProfileV2.SectionElement, DependentModuleInfo>>();
            foreach (SolutionProfileV2.SectionElement section in profile.Section)
            {
                List<string> names = new List<string>();
                // Unnamed sections are not recorded, so no section can depend on them; for a
                // repeated name only the last section's modules remain reachable.
                if (section.Name != null)
                    sectionModules[section.Name] = names;
                if (section.Modules == null)
                    continue;
                foreach (SolutionProfileV2.ModuleInfoElement element in section.Modules)
                {
                    // Version 2 entries carry a name and explicit dependencies but no update
                    // location.
                    DependentModuleInfo info = new DependentModuleInfo(element.Name, element.AssemblyFile, element.AssemblyName, null);
                    if (element.Roles != null)
                        foreach (SolutionProfileV2.RoleElement role in element.Roles)
                            info.AllowedRoles.Add(role.Allow);
                    if (element.Dependencies != null)
                        foreach (SolutionProfileV2.DependencyElement dependency in element.Dependencies)
                            info.Dependencies.Add(dependency.Name);
                    names.Add(info.Name);
                    // Each module stays paired with its own section, so the second pass can add
                    // that section's dependencies.
                    modules.Add(new KeyValuePair<SolutionProfileV2.SectionElement, DependentModuleInfo>(section, info));
                }
            }

            foreach (KeyValuePair<SolutionProfileV2.SectionElement, DependentModuleInfo> pair in modules)
            {
                if (pair.Key.Dependencies != null)
                {
                    foreach (SolutionProfileV2.DependencyElement sectionDependency in pair.Key.Dependencies)
                    {
                        List<string> names;
                        // Unknown section names are ignored here. Example: section UI depends on
                        // section Core holding m1 and m2; each UI module gains m1 and m2 unless it
                        // already lists them.
                        if (sectionDependency.Name != null && sectionModules.TryGetValue(sectionDependency.Name, out names))
                            foreach (string name in names.Where(n => !pair.Value.Dependencies.Contains(n)))
                                pair.Value.Dependencies.Add(name);
                    }
                }
                result.Add(pair.Value);
            }
            return result.ToArray();
        }
    }
}
