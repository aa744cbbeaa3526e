/*
 * Checks that a task-nodes controller registers a folder and tasks under the published root, and
 * that a registered task runs its handler. TaskController's RegisterUnits creates one folder and
 * two tasks sharing the static OpenReport handler, one marked Hidden. Static fields record the
 * folder, the run count and the last executed node so the tests can inspect them afterwards.
 * CreateLifetime builds a lifetime context addressed by the controller's type name, and
 * registration runs inside a disposable register environment built on it. The second test shows
 * that a handler capturing an object is refused.
 */
using System;
using System.Linq;
using System.Threading;
using LorreNor.Catalog;
using LorreNor.GenericPlatform;
using LorreNor.Instrumentation;
using LorreNor.Shared;
using Xunit;

namespace Tests.GenericPlatform
{
    public sealed class TaskController : GenericUserTaskNodesController
    {
        /// <summary>
        /// Runs, LastNode and ReportsFolder are static, so every controller instance and test
        /// shares them. The test therefore compares Runs before and after execution instead of
        /// checking an absolute count.
        /// </summary>
        internal static int Runs;
        internal static GenericUserTaskNode LastNode;
        internal static GenericUserTaskFolder ReportsFolder;

        protected override void RegisterUnits(GenericUserTaskRegisterEnvironment environment)
        {
            // The folder is kept in a static field so the test can reach it after
            // RegisterNodesInternal returns.
            ReportsFolder = environment.Registration.CreateFolder(PublishedTaskFolders.Root, "Part002bReports", "Отчеты", "Папка отчетов", 5);
            environment.Registration.RegisterTask(ReportsFolder, OpenReport, "Part002bOpenReport", "Открыть отчет", null, "Открывает отчет");
            // The same handler is registered under a second name with
            // GenericUserTaskPolicy.Hidden, which the test sees as Invisible availability.
            environment.Registration.RegisterTask(ReportsFolder, OpenReport, "Part002bHiddenReport", "Скрытый отчет", null, "Не показывается", GenericUserTaskPolicy.Hidden);
        }

        /// <summary>
        /// The handler is static and captures nothing. A lambda closing over an object is rejected,
        /// as ATaskHandlerBoundToAnObjectIsRefused shows.
        /// </summary>
        private static void OpenReport(GenericUserTaskEnvironment environment)
        {
            Interlocked.Increment(ref Runs);
            // Recording the node lets the test confirm that the environment passed to the handler
            // carries the very task that was executed.
            LastNode = environment.UserTaskNode;
        }
    }

    public class TaskTreeTests
    {
        private static GenericUserTaskNodesLifetimeContext CreateLifetime(GenericUserTaskNodesController controller)
        {
            // The address combines schema, catalog, domain, a fixed segment and the controller
            // type name. The test later reads the domain back out of a task's address.
            var address = new CatalogAddress(CatalogAddressSchemas.LogicalCatalog, "Part002bCatalog", "Part002bDomain", "UiUnitControllers", controller.GetType().Name);
            return new GenericUserTaskNodesLifetimeContext(address, controller, new GenericFactoryParameters());
        }

        [Fact]
        public void AControllerRegistersFoldersAndTasksThatRunTheirHandlers()
        {
            var controller = new TaskController();
            var lifetime = CreateLifetime(controller);
            // The register environment is disposed right after registration, yet the folder and
            // tasks stay usable below.
            using (var environment = new GenericUserTaskRegisterEnvironment(lifetime))
                controller.RegisterNodesInternal(environment);

            var folder = (GenericUserTaskFolderInternal)TaskController.ReportsFolder;
            Assert.Equal("Отчеты", folder.DisplayName);
            // The folder's address item ends with the folder name given at creation.
            Assert.EndsWith("/Part002bReports", CatalogAddress.Parse(folder.Address, false).Item);
            Assert.Contains(folder, ((GenericUserTaskFolderInternal)PublishedTaskFolders.Root).GetChildFolders());

            var tasks = folder.GetChildTasks().ToList();
            Assert.Equal(2, tasks.Count);
            var open = tasks.Single(t => t.NodeName == "Part002bOpenReport");
            var hidden = tasks.Single(t => t.NodeName == "Part002bHiddenReport");
            Assert.Equal(GenericUserTaskAvailabilityStatus.Available, open.AvailabilityStatus);
            Assert.Equal(GenericUserTaskAvailabilityStatus.Invisible, hidden.AvailabilityStatus);
            Assert.Equal("Part002bDomain", CatalogAddress.Parse(open.Address, false).Domain);
            Assert.Equal(2, lifetime.GetKnownNodes().Count);

            var before = TaskController.Runs;
            // Executes the task with a null profiling entry, an empty service collection and three
            // null arguments. Success returns true with a null exception.
            Assert.True(open.TryExecute(NullProfilingEntry.NullEntry, NullReadOnlyServiceCollection.ServiceCollection, null, null, null, out var exception));
            Assert.Null(exception);
            Assert.Equal(before + 1, TaskController.Runs);
            Assert.Same(open, TaskController.LastNode);
        }

        [Fact]
        public void ATaskHandlerBoundToAnObjectIsRefused()
        {
            var controller = new TaskController();
            using (var environment = new GenericUserTaskRegisterEnvironment(CreateLifetime(controller)))
            {
                var folder = environment.Registration.CreateFolder(PublishedTaskFolders.Root, "Part002bRefused", "Отказ", "Папка");
                var owner = new object();
                // The lambda captures owner, so its delegate has a target object. Registration
                // refuses it with ArgumentException whose ParamName is taskHandler.
                var ex = Assert.Throws<ArgumentException>(() => environment.Registration.RegisterTask(folder, e => owner.GetHashCode(), "Part002bBound", "Привязанный", null, "Обработчик с состоянием"));
                Assert.Equal("taskHandler", ex.ParamName);
            }
        }
    }
}
