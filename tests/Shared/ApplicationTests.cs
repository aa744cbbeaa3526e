/*
 * Checks the static IniasApplication facade: it reports this process's id, and it derives the log
 * and host folders from the app-data root. It also checks that the client hosting can be set only
 * once and that hotfix numbers are read from numeric subfolders of the version folder's Hotfix
 * directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using LorreNor.Shared;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// The application facade (IniasApplication) over the process hosting, as the shell reads ProcessId and SsoTokenLost.
    /// </summary>
    public class ApplicationTests
    {
        [Fact]
        public void TheFacadeDescribesThisProcessAndItsDataFolders()
        {
            Assert.Equal(Process.GetCurrentProcess().Id, IniasApplication.ProcessId);

            var root = IniasApplication.AppDataRootFolder();
            Assert.Equal(Path.Combine(root, "LOG"), IniasApplication.LogDirectoryPath);

            IniasApplication.GetLogicalHostFolderNames(IniasApplication.HostInfoService, out var rootFolder, out var hostFolder);
            Assert.Equal(root, rootFolder);
            // The host folder is "H", the role name, "-" and the role index under the root; a role
            // named R with index 2 would give root\HR-2.
            Assert.Equal(Path.Combine(root, "H" + IniasApplication.RoleName + "-" + IniasApplication.RoleIndex), hostFolder);
            Assert.Equal(IniasApplication.HostId, IniasApplication.HostInfoService.GetInfo().HostId);
        }

        [Fact]
        public void TheClientHostingIsSetOnceAndFindsTheLatestHotfix()
        {
            // A temp folder named by a fresh GUID keeps runs from colliding; the "N" format gives
            // 32 hex digits without dashes.
            var version = Path.Combine(Path.GetTempPath(), "002a-version-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(version, "Hotfix", "3"));
            Directory.CreateDirectory(Path.Combine(version, "Hotfix", "12"));
            // With folders 3, 12 and a non-numeric "notes", the test expects 12 as the latest, so
            // names compare as numbers (as text "3" would sort after "12") and "notes" does not
            // disturb the result.
            Directory.CreateDirectory(Path.Combine(version, "Hotfix", "notes"));
            try
            {
                IniasApplication.SetCurrent(new LocalIniasApplicationClientHosting(version));

                Assert.Equal(12, IniasApplication.CurrentHotfixVersion);
                Assert.True(IniasApplication.IsClientHotfixExists(3));
                Assert.False(IniasApplication.IsClientHotfixExists(4));
                Assert.False(IniasApplication.SsoTokenLost);
                // A second SetCurrent throws InvalidOperationException, so the hosting set above
                // is the one this application domain keeps.
                Assert.Throws<InvalidOperationException>(() => IniasApplication.SetCurrent(new LocalIniasApplicationClientHosting(version)));
            }
            finally
            {
                // The recursive delete sits in finally so the temp tree is removed even when an
                // assertion fails.
                Directory.Delete(version, true);
            }
        }
    }
}
