using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LorreNor.ThesAccess;
using LorreNor.ThesAccess.Controls;
using Stubs.ClassifierService;
using Xunit;

namespace Tests.ThesAccess
{
    /// <summary>The grid's background load completes through the UI thread's message loop: run alone.</summary>
    [CollectionDefinition("ThesAccess UI", DisableParallelization = true)]
    public class ThesAccessUiCollection
    {
    }

    [Collection("ThesAccess UI")]
    public class ThesAccessGridTests
    {
        /// <summary>
        /// The UI thread's context: work posted to it (the background worker's completion) waits in a queue
        /// and runs on the UI thread when the loop below pumps it, as a message loop does. (Mono's own
        /// WindowsFormsSynchronizationContext posts to a control of the first UI thread, gone after the first test.)
        /// </summary>
        internal sealed class UiQueueContext : SynchronizationContext
        {
            private readonly System.Collections.Concurrent.BlockingCollection<Tuple<SendOrPostCallback, object>> queue = new System.Collections.Concurrent.BlockingCollection<Tuple<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state) { queue.Add(Tuple.Create(d, state)); }

            public override void Send(SendOrPostCallback d, object state) { d(state); }

            public void RunUntil(Func<bool> done, TimeSpan timeout)
            {
                var deadline = DateTime.UtcNow + timeout;
                while (!done() && DateTime.UtcNow < deadline)
                {
                    Pump();
                    Application.DoEvents();
                    Thread.Sleep(5);
                }
            }

            /// <summary>Runs the work posted so far; called from a message loop that the code runs itself (a modal dialog's).</summary>
            public void Pump()
            {
                Tuple<SendOrPostCallback, object> work;
                while (queue.TryTake(out work)) work.Item1(work.Item2);
            }
        }

        /// <summary>Runs the body on an STA thread with a shown form, as a program's UI thread; rethrows its failure.</summary>
        internal static void OnUiThread(Action<Form> body)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    using (var form = new Form())
                    {
                        form.Show();
                        body(form);
                    }
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception("UI thread failed", failure);
        }

        /// <summary>A classifier of regions (code, name), registered as "default"/"Regions".</summary>
        internal static DataTableClassifierService Regions(params object[][] rows)
        {
            var table = new DataTable();
            table.Columns.Add("Code", typeof(int)).Caption = "Код";
            table.Columns.Add("Name", typeof(string)).Caption = "Наименование";
            foreach (object[] row in rows)
                table.Rows.Add(row);
            var service = new DataTableClassifierService();
            service.Register("default", "Regions", table);
            return service;
        }

        [Fact]
        public void TheGridLoadsTheClassifierInTheBackgroundAndShowsItsRows()
        {
            OnUiThread(form =>
            {
                var context = new UiQueueContext();
                var grid = new ThesAccessGrid { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                SynchronizationContext.SetSynchronizationContext(context);
                grid.ThesAccess.Service = Regions(new object[] { 77, "Москва" }, new object[] { 78, "Санкт-Петербург" });
                grid.ThesAccess.NamedConfig = "default";
                grid.ThesAccess.ClassifierName = "Regions";
                grid.ThesAccess.Sorts.Add(new ControlSortOrder("Code", SortOrderDirection.Descending));

                bool populated = false;
                grid.AfterPopulate += (s, e) => populated = true;
                grid.Populate();
                Assert.False(grid.Enabled);
                context.RunUntil(() => populated, TimeSpan.FromSeconds(20));

                Assert.True(populated, "the load did not complete");
                Assert.True(grid.Enabled);
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("Санкт-Петербург", ((IDataItem)grid.Rows[0].ListObject).GetValue<string>("Name"));
                Assert.Equal("Наименование", grid.DisplayLayout.Bands[0].Columns["Name"].Header.Caption);
            });
        }

        [Fact]
        public void PopulateCalledAgainDuringTheLoadLetsTheLoadFinish()
        {
            OnUiThread(form =>
            {
                var context = new UiQueueContext();
                var grid = new ThesAccessGrid { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                SynchronizationContext.SetSynchronizationContext(context);
                grid.ThesAccess.Service = Regions(new object[] { 77, "Москва" }, new object[] { 78, "Санкт-Петербург" });
                grid.ThesAccess.NamedConfig = "default";
                grid.ThesAccess.ClassifierName = "Regions";

                bool populated = false;
                grid.AfterPopulate += (s, e) => populated = true;
                grid.Populate();
                grid.Populate();
                context.RunUntil(() => populated, TimeSpan.FromSeconds(20));

                Assert.True(populated, "the load did not complete");
                Assert.True(grid.Enabled);
                Assert.Equal(2, grid.Rows.Count);
            });
        }
    }
}
