/*
 * Checks the V1 and V2 solution profile parsers. A version-2 profile groups modules into sections,
 * and each parsed module is expected to list its own dependencies followed by the modules of the
 * sections its section depends on, together with its allowed roles. Profiles that break their
 * schema must fail with InvalidOperationException or a subtype.
 */
using System;
using System.Linq;
using LorreNor.Uc.Infrastructure.Library.Services;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// Solution profiles list the modules the shell loads; they are checked against the schemas
    /// shipped as the SolutionProfileV1/V2 resources before they are read.
    /// </summary>
    public class UcSolutionProfileTests
    {
        /// <summary>
        /// Two sections: Core with one module, and Apps, which depends on Core and holds Registry
        /// (depending on Reports, allowed for Operator) and Reports.
        /// </summary>
        private const string ProfileV2 =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
            "<SolutionProfile xmlns=\"http://schemas.microsoft.com/pag/cab-profile/2.0\">" +
            "  <Section Name=\"Core\">" +
            "    <Modules>" +
            "      <ModuleInfo Name=\"Shell.Services\" AssemblyFile=\"Shell.Services.dll\" />" +
            "    </Modules>" +
            "  </Section>" +
            "  <Section Name=\"Apps\">" +
            "    <Dependencies><Dependency Name=\"Core\" /></Dependencies>" +
            "    <Modules>" +
            "      <ModuleInfo Name=\"Registry\" AssemblyFile=\"Registry.dll\">" +
            "        <Dependencies><Dependency Name=\"Reports\" /></Dependencies>" +
            "        <Roles><Role Allow=\"Operator\" /></Roles>" +
            "      </ModuleInfo>" +
            "      <ModuleInfo Name=\"Reports\" AssemblyFile=\"Reports.dll\" />" +
            "    </Modules>" +
            "  </Section>" +
            "</SolutionProfile>";

        [Fact]
        public void AVersion2ProfileGivesItsModulesWithTheirOwnAndTheirSectionsDependencies()
        {
            // Modules come back in document order across sections; the cast to DependentModuleInfo
            // is what exposes Dependencies and AllowedRoles.
            var modules = new SolutionProfileV2Parser().Parse(ProfileV2).Cast<DependentModuleInfo>().ToList();

            Assert.Equal(new[] { "Shell.Services", "Registry", "Reports" }, modules.Select(m => m.Name).ToArray());
            var registry = modules[1];
            Assert.Equal("Registry.dll", registry.AssemblyFile);
            // Registry's own Reports comes first, then Shell.Services, the only module of Core, on
            // which its section Apps depends.
            Assert.Equal(new[] { "Reports", "Shell.Services" }, registry.Dependencies.ToArray());
            Assert.Equal(new[] { "Operator" }, registry.AllowedRoles.ToArray());
            // Reports declares nothing of its own, so it gets only the section-level
            // Shell.Services.
            Assert.Equal(new[] { "Shell.Services" }, modules[2].Dependencies.ToArray());
        }

        [Fact]
        public void AProfileThatBreaksItsSchemaIsRefused()
        {
            // A module without the required AssemblyFile attribute.
            string broken = ProfileV2.Replace(" AssemblyFile=\"Reports.dll\"", string.Empty);
            // Only this one attribute is removed, so the refusal can come only from the missing
            // AssemblyFile.
            Assert.ThrowsAny<InvalidOperationException>(() => new SolutionProfileV2Parser().Parse(broken));

            string brokenV1 =
                "<SolutionProfile xmlns=\"http://schemas.microsoft.com/pag/cab-profile\">" +
                "<Modules><ModuleInfo AssemblyFile=\"A.dll\"><Roles><Role /></Roles></ModuleInfo></Modules></SolutionProfile>";
            // The V1 profile uses the namespace without a version suffix, and its Role element
            // lacks Allow, which the test expects the schema to reject.
            Assert.ThrowsAny<InvalidOperationException>(() => new SolutionProfileV1Parser().Parse(brokenV1));

            // Adding Allow="Admin" is the only change, and the profile then parses into one module
            // with A.dll and the role Admin.
            string validV1 = brokenV1.Replace("<Role />", "<Role Allow=\"Admin\" />");
            var module = (DependentModuleInfo)new SolutionProfileV1Parser().Parse(validV1).Single();
            Assert.Equal("A.dll", module.AssemblyFile);
            Assert.Equal(new[] { "Admin" }, module.AllowedRoles.ToArray());
        }
    }
}
