/*
 * Uses four workspace kinds directly, with no work item involved: the deck, the explorer-bar task
 * pane, a window workspace and the dock workspace. Each test shows plain UserControls and then
 * checks parents, the active smart part, the raised events and what remains after closing.
 */
using System;
using System.Windows.Forms;
using Infragistics.Practices.CompositeUI.WinForms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Xunit;

namespace Tests.Cab
{
    /// <summary>
    /// Smart parts shown in the shell's workspaces: the deck the shell lays out in, the floating
    /// windows and the task pane.
    /// </summary>
    public class CabWorkspaceTests
    {
        [Fact]
        public void ASmartPartShownInTheDeckIsOnTopAndClosingItBringsUpThePreviousOne()
        {
            using (var form = new Form())
            {
                var deck = new DeckWorkspace { Name = "LayoutWorkspace", Dock = DockStyle.Fill };
                form.Controls.Add(deck);
                var first = new UserControl();
                var second = new UserControl();
                object activated = null;
                // Keeps the last smart part reported as activated, so the test can compare it with
                // ActiveSmartPart.
                deck.SmartPartActivated += (s, e) => activated = e.SmartPart;

                deck.Show(first);
                deck.Show(second, new SmartPartInfo("Second", "the second view"));

                Assert.Same(deck, second.Parent);
                // The deck docks each view it shows to fill its area.
                Assert.Equal(DockStyle.Fill, second.Dock);
                Assert.Same(second, deck.ActiveSmartPart);
                Assert.Same(second, activated);
                Assert.Equal(2, deck.SmartParts.Count);

                // Closing the top view removes it from the deck and activates the view shown
                // before it, here first, leaving one smart part.
                deck.Close(second);

                Assert.Null(second.Parent);
                Assert.Single(deck.SmartParts);
                Assert.Same(first, deck.ActiveSmartPart);
            }
        }

        [Fact]
        public void AClosingHandlerThatCancelsKeepsTheSmartPartShown()
        {
            // No form is involved here; the deck is used as a bare control.
            var deck = new DeckWorkspace();
            var view = new UserControl();
            deck.Show(view);
            // Cancel is set only for this view, so Close leaves it parented to the deck and still
            // listed among its smart parts.
            deck.SmartPartClosing += (s, e) => e.Cancel = ReferenceEquals(e.SmartPart, view);

            deck.Close(view);

            Assert.Same(deck, view.Parent);
            Assert.Contains(view, deck.SmartParts);
        }

        [Fact]
        public void ShowingAgainAppliesTheNewInfoAndDoesNotAddASecondCopy()
        {
            var pane = new UltraExplorerBarWorkspace();
            var view = new UserControl();

            pane.Show(view, new UltraExplorerBarSmartPartInfo { Title = "Задачи" });
            // A second Show of the same view reuses its group: the count stays at 1, and the group
            // takes the newer title.
            pane.Show(view, new UltraExplorerBarSmartPartInfo { Title = "Справка" });

            Assert.Equal(1, pane.Groups.Count);
            Assert.Equal("Справка", pane.GetGroup(view).Text);
            // The group's Tag holds the view, which ties the group back to its smart part.
            Assert.Same(view, pane.GetGroup(view).Tag);
        }

        [Fact]
        public void AWindowWorkspaceShowsTheSmartPartInAWindowAndClosingTheWindowClosesIt()
        {
            using (var owner = new Form())
            {
                // The owner form is the owner of the windows this workspace opens.
                var windows = new WindowWorkspace(owner);
                var view = new UserControl();
                object closing = null;
                windows.SmartPartClosing += (s, e) => closing = e.SmartPart;

                // The title becomes the caption of the new window, as asserted below.
                windows.Show(view, new WindowSmartPartInfo { Title = "Параметры", Width = 300, Height = 200 });

                // FindForm returns the window created around the view, not the owner form.
                Form window = view.FindForm();
                Assert.NotNull(window);
                Assert.True(window.Visible);
                Assert.Equal("Параметры", window.Text);
                Assert.Same(view, windows.ActiveSmartPart);

                // Closing the window itself, with no call to the workspace's Close, still raises
                // SmartPartClosing, removes the view and unparents it.
                window.Close();

                Assert.Same(view, closing);
                Assert.Empty(windows.SmartParts);
                Assert.Null(view.Parent);
            }
        }

        [Fact]
        public void ClosingASmartPartInTheDockWorkspaceRemovesItsPane()
        {
            using (var host = new UserControl())
            {
                // Built with null and then given a host control; the pane created for each view is
                // found below both by view and by key.
                var dock = new UltraDockWorkspace(null) { HostControl = host };
                var view = new UserControl();
                dock.Show(view, new SmartPartInfo("Задача 1", "первая задача"));
                var pane = dock.GetPane(view);
                Assert.Equal("Задача 1", pane.Text);
                // A pane's Key finds the same pane again through PaneFromKey until its view is
                // closed.
                Assert.Same(pane, dock.PaneFromKey(pane.Key));

                dock.Close(view);

                // After Close, the key no longer resolves and GetPane returns null for the view.
                Assert.Null(dock.PaneFromKey(pane.Key));
                Assert.Empty(dock.SmartParts);
                Assert.Null(dock.GetPane(view));
            }
        }
    }
}
