/*
 * Tests of the services the shell's jobs use: windows, options, messages and the event log. Most
 * bodies run through UcShellHarness.Run, so they execute in the shell's own application domain,
 * and each starts a shell that its using block disposes. EditorWindow counts the window manager's
 * lifecycle calls and cancels closing when flagged, which lets the tests check the order and
 * effect of Show, Activate and TryClose. The options test starts two shells one after the other,
 * and the second reads what the first saved. Three tests need no shell: the option-set defaults,
 * the node context copy and the options container round trip.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Library;
using LorreNor.Uc.Infrastructure.Library.Services;
using Microsoft.Practices.CompositeUI;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The services the shell's jobs rest on, as a subsystem reaches them through its per-subsystem
    /// wrappers: windows, options, messages and the event log.
    /// </summary>
    public class UcShellServicesTests
    {
        /// <summary>
        /// The Guid suffix makes each call's name distinct, so an option set saved under one name
        /// in an earlier run is not read back as this run's.
        /// </summary>
        private static string UniqueName(string what) => "Tests.Part005." + what + "." + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Each context gets a fresh Id, which the window manager uses as the window's key. A
        /// non-null parent makes the new window a child of that context's window; the close test
        /// relies on this.
        /// </summary>
        private static PresentationContext Context(string title, PresentationContext parent = null) =>
            new PresentationContext(Guid.NewGuid(), parent, new FeatureContextBase(Guid.NewGuid())) { WindowTitle = title };

        /// <summary>
        /// A task window that refuses to close while it has unsaved data.
        /// </summary>
        private sealed class EditorWindow : UserControl, IWindowEventsSubscriber
        {
            /// <summary>
            /// Public so a test can set it before Show. OnClosing reads it on every close attempt.
            /// </summary>
            public bool HasUnsavedData;
            /// <summary>
            /// Counters that the asserts compare with the number of times the manager raised each
            /// event.
            /// </summary>
            public int Loaded, Activated, Closed, Unloaded;

            public void OnLoad() => Loaded++;
            public void OnActivate() => Activated++;
            public void OnDeactivate() { }
            public void OnBeforeClosing(WindowCloseContextBase closeContext, CancelEventArgs eventArgs) { }
            public void OnChildClosed(WindowCloseContextBase closeContext) { }
            /// <summary>
            /// The only callback that changes the manager's result: while HasUnsavedData is true, a
            /// normal close is cancelled.
            /// </summary>
            public void OnClosing(WindowCloseContextBase closeContext, CancelEventArgs eventArgs) => eventArgs.Cancel = HasUnsavedData;
            public void OnClosed(WindowCloseContextBase closeContext) => Closed++;
            public void OnUnload() => Unloaded++;
        }

        [Fact]
        public void TheWindowsManagerShowsAndClosesSmartPartsAndNavigatesTheirHistory() => UcShellHarness.Run(() =>
        {
            using (var shell = UcShellHarness.Start())
            {
                IWindowsManagerService windows = shell.Windows;
                // A child work item of the root, under which the test's windows are shown.
                WorkItem workItem = shell.RootWorkItem.WorkItems.AddNew<WorkItem>("Tests.Part005.Windows");

                var journalContext = Context("Журнал");
                var journal = new EditorWindow();
                // Show loads the part, places it in the task-window workspace and makes it active,
                // as the next asserts check.
                IUcWindowInfo journalWindow = windows.Show(journalContext, workItem, journal);

                Assert.Equal(UcWindowInfoState.Showed, journalWindow.State);
                Assert.True(journalWindow.IsLoaded);
                Assert.Equal(1, journal.Loaded);
                Assert.Contains(journal, shell.TaskWindows.SmartParts.Cast<object>());
                Assert.True(windows.TryGetActive(out Guid activeId));
                Assert.Equal(journalContext.Id, activeId);

                var reportContext = Context("Отчёт");
                var report = new EditorWindow();
                windows.Show(reportContext, workItem, report);
                Assert.True(windows.TryGetActive(out activeId));
                Assert.Equal(reportContext.Id, activeId);

                // Back to the window opened before, then forward again.
                Assert.Equal(journalContext.Id, windows.Activate(NavigationDirection.Previos));
                Assert.True(windows.TryGetActive(out activeId));
                Assert.Equal(journalContext.Id, activeId);
                Assert.Equal(2, journal.Activated);
                Assert.Equal(reportContext.Id, windows.Activate(NavigationDirection.Next));

                // Closing the report raises OnClosed and OnUnload once each and takes it out of
                // the workspace. Activation then falls back to the journal.
                Assert.True(windows.TryClose(reportContext.Id));
                Assert.False(windows.Contains(reportContext.Id));
                Assert.DoesNotContain(report, shell.TaskWindows.SmartParts.Cast<object>());
                Assert.Equal(1, report.Closed);
                Assert.Equal(1, report.Unloaded);
                Assert.True(windows.TryGetActive(out activeId));
                Assert.Equal(journalContext.Id, activeId);

                // With the last window closed, its info reports Closed and TryGetActive finds no
                // active window.
                Assert.True(windows.TryCloseActive());
                Assert.True(journalWindow.IsClosed);
                Assert.Equal(UcWindowInfoState.Closed, journalWindow.State);
                Assert.False(windows.TryGetActive(out activeId));
            }
        });

        [Fact]
        public void AWindowWithUnsavedDataStaysOpenUntilAForcedCloseAndChildrenCloseFirst() => UcShellHarness.Run(() =>
        {
            using (var shell = UcShellHarness.Start())
            {
                IWindowsManagerService windows = shell.Windows;
                WorkItem workItem = shell.RootWorkItem.WorkItems.AddNew<WorkItem>("Tests.Part005.Close");

                var parentContext = Context("Карточка");
                var parent = new EditorWindow { HasUnsavedData = true };
                windows.Show(parentContext, workItem, parent);
                var childContext = Context("Вложение", parentContext);
                var child = new EditorWindow();
                IUcWindowInfo childWindow = windows.Show(childContext, workItem, child);
                Assert.True(windows.HasChildren(parentContext.Id));

                // The child closes, the parent refuses: the parent stays, shown and open.
                Assert.False(windows.TryClose(parentContext.Id));
                Assert.True(childWindow.IsClosed);
                Assert.True(windows.Contains(parentContext.Id));
                Assert.False(windows.HasChildren(parentContext.Id));
                Assert.Equal(0, parent.Closed);

                // A Force-mode context. The asserts show the close succeeds even though OnClosing
                // still sets Cancel.
                var forced = new WindowCloseContextBase(WindowCloseMode.Force, WindowCloseReason.CloseApplication,
                    WindowCloseOriginator.User, string.Empty, string.Empty, string.Empty);
                Assert.True(windows.TryClose(parentContext.Id, forced));
                Assert.False(windows.Contains(parentContext.Id));
                Assert.Equal(1, parent.Closed);

                // A window of another subsystem is not this subsystem's to close.
                var otherContext = Context("Чужое окно");
                windows.Show(otherContext, workItem, new EditorWindow());
                // A manager for a random subsystem id over the same internal service. It cannot
                // close a window that the shell's own manager showed.
                IWindowsManagerService stranger = new WindowsManagerService(Guid.NewGuid(), shell.WindowsInternal);
                Assert.False(stranger.TryClose(otherContext.Id));
                Assert.True(windows.Contains(otherContext.Id));
            }
        });

        [Fact]
        public void WaitingWithoutLimitForAllWindowsReturnsTrueOnceTheyAreClosed() => UcShellHarness.Run(() =>
        {
            using (var shell = UcShellHarness.Start())
            {
                IWindowsManagerService windows = shell.Windows;
                WorkItem workItem = shell.RootWorkItem.WorkItems.AddNew<WorkItem>("Tests.Part005.WaitAll");
                var journalContext = Context("Журнал");
                IUcWindowInfo journal = windows.Show(journalContext, workItem, new EditorWindow());
                var reportContext = Context("Отчёт");
                IUcWindowInfo report = windows.Show(reportContext, workItem, new EditorWindow());

                // A timeout of -1 waits without limit, so the wait runs on a worker thread. The
                // 200 ms sleep lets the waiter begin before the windows close.
                var waiter = System.Threading.Tasks.Task.Run(() => journal.WaitCloseAll(new[] { report }, -1));
                System.Threading.Thread.Sleep(200);
                Assert.True(windows.TryClose(reportContext.Id));
                Assert.True(windows.TryClose(journalContext.Id));

                // Bounds the test at five seconds should the wait never return.
                Assert.True(waiter.Wait(5000));
                Assert.True(waiter.Result);
            }
        });

        [Fact]
        public void TheOptionsServiceSavesAnOptionAndAFreshShellReadsItBack() => UcShellHarness.Run(() =>
        {
            string setName = UniqueName("Options");
            // Builds the same set, with a default height of 480, for each of the two shells.
            Func<OptionsDataContextBase> newSet = () =>
            {
                var set = new OptionsDataContextBase(setName, "Окно приложения", "Размер окна при запуске");
                set.AddDefault(new IntDefaultOptionItem("WindowHeight", "Высота окна", "Высота окна при запуске", 480));
                return set;
            };

            using (var shell = UcShellHarness.Start())
            {
                IUcOptionsService options = shell.RootWorkItem.Services.Get<IUcOptionsPrivateService>(true);
                var set = newSet();
                options.AddDataContext(set);
                Assert.Equal(480, set.GetOptionValue<int>("WindowHeight"));
                set.SetOptionValue("WindowHeight", 640);
                // Saves the set under its short name. The shell is disposed next, so only the
                // saved data carries over to the second shell.
                options.Save(set.ShortName);
            }

            using (var shell = UcShellHarness.Start())
            {
                IUcOptionsService options = shell.RootWorkItem.Services.Get<IUcOptionsPrivateService>(true);
                var set = newSet();
                options.AddDataContext(set);
                // Get returns the stored 640 rather than the default 480, although the new set was
                // built from defaults.
                Assert.Equal(640, options.Get(set.ShortName).GetOptionValue<int>("WindowHeight"));
                // A value that does not parse as an int is refused with a non-empty message.
                Assert.False(set.TrySetOptionValue("WindowHeight", "не число", out string message));
                Assert.False(string.IsNullOrEmpty(message));
            }
        });

        [Fact]
        public void AnOptionSetTellsWhetherAnItemIsOneOfItsDefaults()
        {
            var set = new OptionsDataContextBase(UniqueName("Defaults"), "Окно приложения", "Размер окна при запуске");
            var height = new IntDefaultOptionItem("WindowHeight", "Высота окна", "Высота окна при запуске", 480);
            set.AddDefault(height);

            Assert.True(set.ContainsDefault(height));
            // The item is not one of the set's defaults: a different name, never passed to
            // AddDefault.
            Assert.False(set.ContainsDefault(new IntDefaultOptionItem("WindowWidth", "Ширина окна", "Ширина окна при запуске", 640)));
        }

        [Fact]
        public void AMessageShownForAWindowIsRecordedInTheEventLogUnderItsWindow() => UcShellHarness.Run(() =>
        {
            using (var shell = UcShellHarness.Start())
            {
                IWindowsManagerService windows = shell.Windows;
                WorkItem workItem = shell.RootWorkItem.WorkItems.AddNew<WorkItem>("Tests.Part005.Messages");
                var context = Context("Реестр заявок");
                windows.Show(context, workItem, new EditorWindow());

                var messages = shell.RootWorkItem.Services.Get<IUcMessageService>(true);
                string text = "Заявка " + Guid.NewGuid().ToString("N") + " сохранена.";
                var message = new MessageInfoContext("Сохранение", text) { SaveToUcEventLog = true, SmartPartId = context.Id };
                // The message box is modal, so ShowExclamation would block until it closes;
                // ModalDialog presses its button.
                using (ModalDialog.Accept())
                    messages.ShowExclamation(message);

                Assert.Equal(MessageCategory.Exclamation, message.Category);
                var log = shell.RootWorkItem.Services.Get<IUcEventLogInternalService>(true);
                // The Guid in the text makes the match unique; Single fails if the entry is
                // missing or duplicated.
                var entry = log.GetEntries().Single(e => e.Description.Contains(text));
                Assert.Equal("Реестр заявок", entry.WindowName);
                // An exclamation is recorded as a Warning, under the title of the window it names
                // and the subsystem's name.
                Assert.Equal(EventLogEntryType.Warning, entry.EntryType);
                Assert.Equal("ЕКП", entry.SubsystemUfName);
            }
        });

        [Fact]
        public void TheShellRecordsItsStartInTheEventLogWhichRefusesAnEntryWithoutItsFunction() => UcShellHarness.Run(() =>
        {
            using (var shell = UcShellHarness.Start())
            {
                var log = shell.RootWorkItem.Services.Get<IUcEventLogInternalService>(true);
                // The shell's start record is the newest entry once Start returns.
                var started = log.GetEntries().Last();
                Assert.Equal("<Ядро ЕКП>", started.SubsystemUfName);
                Assert.Equal("Запуск Единого Клиентского Приложения", started.ApplicationFunction);
                Assert.Equal("Ядро ЕКП успешно загружено.", started.Description);

                IUcEventLogService eventLog = shell.RootWorkItem.Services.Get<IUcEventLogService>(true);
                int count = log.GetEntries().Count();
                // An entry without an ApplicationFunction throws ArgumentException, and the
                // unchanged count shows nothing was added.
                Assert.Throws<ArgumentException>(() => eventLog.RegisterEntry(new UcEventLogEntry { Description = "Без функции" }));
                Assert.Equal(count, log.GetEntries().Count());

                log.Clear();
                // After Clear exactly one entry remains, and it records the clearing itself.
                Assert.Equal("Очистка журнала.", log.GetEntries().Single().ApplicationFunction);
            }
        });

        [Fact]
        public void ANodeLaunchCopiesAParameterWithoutAValueIntoTheNodesContext()
        {
            // Filter has a null value and Year holds 2024. Both are named in the parameter list
            // with true, and the asserts show both copied.
            var source = new DataContextHelper(new DataContext("Caller"));
            source.Add("Filter", typeof(string), null);
            source.Add("Year", typeof(int), 2024);
            var target = new DataContextHelper(new DataContext("Node"));
            var parameters = new PublicNodeParameterInfoCollection(new[]
            {
                new PublicNodeParameterInfo("Filter", true), new PublicNodeParameterInfo("Year", true),
            });

            // All three constructor arguments are null; the test exercises CopyContext by itself.
            new UcSubsystemIntegrationInternalService(null, null, null).CopyContext(parameters, source, target);

            Assert.Null(target.GetItem("Filter").ItemValue);
            Assert.Equal(2024, target.GetItem("Year").ItemValue);
        }

        private sealed class PanelOptions : LorreNor.Uc.UcSmartOptionsContainer
        {
            public PanelOptions() : base("Tests.Part005.Panel") { }

            /// <summary>
            /// Defaults to true. The test sets it to false, so reading back true would mean the
            /// default replaced the saved value.
            /// </summary>
            public bool ShowHints { get; set; } = true;
        }

        [Fact]
        public void AnOptionTheUserTurnedOffStaysOffWhenTheOptionsAreReadBack()
        {
            var options = new PanelOptions { ShowHints = false };
            using (var file = new System.IO.MemoryStream())
            {
                options.Save(file);
                // Rewinds the stream after Save; otherwise Read would start at its end.
                file.Position = 0;
                Assert.False(((PanelOptions)options.Read(file)).ShowHints);
            }
        }
    }
}
