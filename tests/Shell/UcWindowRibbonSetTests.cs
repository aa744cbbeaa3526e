using System;
using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Library.Services;
using Microsoft.Practices.CompositeUI;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// A task window's ribbon set (its tabs and buttons, e.g. the options editor's "Настройка" tab) is known to the
    /// visualization manager while the window is open, so the manager shows it when the window becomes active.
    /// </summary>
    public class UcWindowRibbonSetTests
    {
        [Fact]
        public void AnOpenWindowsRibbonSetIsKnownToTheVisualizationManagerUntilTheWindowCloses() => UcShellHarness.Run(() =>
        {
            using (var shell = UcShellHarness.Start())
            {
                var ves = shell.RootWorkItem.Services.Get<IVesManagerInternalService>(true);
                IWindowsManagerService windows = shell.Windows;
                WorkItem workItem = shell.RootWorkItem.WorkItems.AddNew<WorkItem>("Tests.Part005.RibbonSet");
                var context = new PresentationContext(Guid.NewGuid(), null, new FeatureContextBase(Guid.NewGuid())) { WindowTitle = "Редактор настроек" };

                using (var editor = new UserControl())
                {
                    windows.Show(context, workItem, editor);
                    Assert.True(shell.WindowsInternal.TryGetWindow(context.Id, out IWindowInfo shown));
                    var set = ((WindowInfo)shown).UiVisualization;
                    Assert.True(ves.ContainsSet(shell.ShellSubsystemId, set));

                    Assert.True(windows.TryClose(context.Id));
                    Assert.False(ves.ContainsSet(shell.ShellSubsystemId, set));
                }
            }
        });
    }
}
