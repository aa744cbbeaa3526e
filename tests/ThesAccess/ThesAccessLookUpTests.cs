/*
 * Drives the two lookups a user makes through the ThesAccess controls on an STA UI thread,
 * borrowing the UI-thread helper, the regions classifier and the queue context from the grid
 * tests. The button opens a modal dialog, so a WinForms timer, ticking inside that dialog's
 * message loop, pumps the queued background-load completions, waits for the grid's rows, activates
 * one and clicks "Выбрать". The drop-down test populates, pumps until the load has finished and
 * then activates a row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using LorreNor.ThesAccess;
using LorreNor.ThesAccess.Controls;
using Xunit;

namespace Tests.ThesAccess
{
    /// <summary>The lookups a program makes through the ThesAccess controls: the button's dialog and the drop-down.</summary>
    [Collection("ThesAccess UI")]
    public class ThesAccessLookUpTests
    {
        private static void Setup(ThessAccessProperties thesAccess)
        {
            // Rows are registered out of order; the ascending sort by Name gives Москва,
            // Московская область, Санкт-Петербург.
            thesAccess.Service = ThesAccessGridTests.Regions(new object[] { 78, "Санкт-Петербург" }, new object[] { 77, "Москва" }, new object[] { 50, "Московская область" });
            thesAccess.NamedConfig = "default";
            thesAccess.ClassifierName = "Regions";
            thesAccess.Sorts.Add(new ControlSortOrder("Name", SortOrderDirection.Ascending));
        }

        /// <summary>
        /// Yields every descendant control of type T, depth first, but not the parent itself.
        /// </summary>
        private static IEnumerable<T> Find<T>(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                // The cast goes through object because T has no constraint that relates it to
                // Control.
                if (child is T)
                    yield return (T)(object)child;
                foreach (T inner in Find<T>(child))
                    yield return inner;
            }
        }

        [Fact]
        public void TheButtonsDialogHandsOnTheRowPickedInItsGrid()
        {
            ThesAccessGridTests.OnUiThread(form =>
            {
                var context = new ThesAccessGridTests.UiQueueContext();
                var button = new ThesAccessButton();
                form.Controls.Add(button);
                Setup(button.ThesAccess);
                ICollection<IDataItem> picked = null;
                button.SelectedItems += (s, e) => picked = e.Items;

                // While the dialog is open: once its grid has loaded, the user activates a row and confirms.
                var waited = Stopwatch.StartNew();
                // A WinForms timer ticks on the UI thread, and while the dialog is modal it ticks
                // inside the dialog's message loop.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // Nothing else runs the queue while the dialog's loop blocks the test, so each
                    // tick runs the completions posted so far.
                    context.Pump();
                    var dialog = Application.OpenForms.OfType<ThesAccessDlg>().SingleOrDefault();
                    // Exactly one grid is expected inside the dialog.
                    var grid = dialog == null ? null : Find<ThesAccessGrid>(dialog).Single();
                    if (grid != null && grid.Rows.Count > 0)
                    {
                        timer.Stop();
                        // Row 1 after the ascending sort is Московская область, code 50.
                        grid.ActiveRow = grid.Rows[1];
                        Find<UltraButton>(dialog).Single(b => b.Text == "Выбрать").PerformClick();
                    }
                    else if (waited.Elapsed > TimeSpan.FromSeconds(20))
                    {
                        // After 20 seconds without rows the dialog is closed, so the click returns
                        // and the test fails on its asserts instead of hanging.
                        timer.Stop();
                        dialog?.Close();
                    }
                };
                timer.Start();
                // The dialog's grid loads through this context (the dialog's controls must not put Mono's in its place).
                SynchronizationContext.SetSynchronizationContext(context);
                // Stops the controls created during the click from installing Mono's
                // WindowsFormsSynchronizationContext over the queue context; it is switched back
                // on even if the click throws.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                try { button.PerformClick(); } finally { WindowsFormsSynchronizationContext.AutoInstall = true; }
                timer.Dispose();

                // SelectedItems must have fired with exactly the activated row.
                Assert.NotNull(picked);
                Assert.Equal(new[] { 50 }, picked.Select(i => i.GetValue<int>("Code")).ToArray());
            });
        }

        [Fact]
        public void ARowPickedInTheDropDownBecomesItsTextAndSelectedRow()
        {
            ThesAccessGridTests.OnUiThread(form =>
            {
                var context = new ThesAccessGridTests.UiQueueContext();
                var dropDown = new ThesAccessDropDown();
                form.Controls.Add(dropDown);
                SynchronizationContext.SetSynchronizationContext(context);
                Setup(dropDown.ThesAccess);
                // Makes the drop-down's text show the Name of the selected row.
                dropDown.ThesAccess.DisplayMember = "Name";
                bool populated = false;
                dropDown.AfterPopulate += (s, e) => populated = true;
                dropDown.Populate();
                // Pumps the queue until AfterPopulate fires or 20 seconds pass.
                context.RunUntil(() => populated, TimeSpan.FromSeconds(20));
                Assert.True(populated, "the load did not complete");

                // A click on a row of the drop-down activates it.
                dropDown.ActiveRow = dropDown.Rows[1];

                // Row 1 after sorting is Московская область, code 50.
                Assert.Equal("Московская область", dropDown.Text);
                Assert.Equal(50, dropDown.ThesAccess.SelectedRow.GetValue<int>("Code"));
            });
        }
    }
}
