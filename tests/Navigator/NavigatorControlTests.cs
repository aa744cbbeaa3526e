/*
 * Runs NavigatorControl inside a shown form with a service container whose template engine holds a
 * five-row client table, a query template and a condition template on City. Host builds all this,
 * counts the DataLoading, DataLoaded and LoadError events and pumps the message loop in Run until
 * a load ends; the tests then read the filtered rows. They cover the default and a changed
 * condition, saving and loading conditions through the tool strip, and a missing required value
 * that stops the query.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using LanneTra.Security.Authentication;
using System.Windows.Forms;
using LorreNor.Instrumentation;
using LorreNor.Navigator;
using LorreNor.Templates;
using LorreNor.Templates.Types;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Library.Services;
using Stubs.TemplateEngine;
using Xunit;

namespace Tests.Navigator
{
    /// <summary>
    /// The navigator as a program embeds it: settings with the template addresses, the host's services
    /// (the template engine stand-in over a table of clients), then its own buttons and methods.
    /// </summary>
    public class NavigatorControlTests
    {
        private static readonly Uri QueryAddress = new Uri("logicalCatalog://Templates/Clients/Query");
        private static readonly Uri ConditionsAddress = new Uri("logicalCatalog://Templates/Clients/Conditions");

        /// <summary>
        /// Records every message instead of showing it; ShowQuestion always answers Yes.
        /// </summary>
        private sealed class Messages : IUcMessageService
        {
            public readonly List<MessageInfoContext> Shown = new List<MessageInfoContext>();
            public void Show(MessageInfoContext message) => Shown.Add(message);
            public void ShowInfo(MessageInfoContext message) => Shown.Add(message);
            public void ShowExclamation(MessageInfoContext message) => Shown.Add(message);
            public void ShowError(MessageInfoContext message) => Shown.Add(message);
            public DialogResult ShowQuestion(MessageInfoContext message) { Shown.Add(message); return DialogResult.Yes; }
        }

        private sealed class Host : IDisposable
        {
            public readonly NavigatorControl Navigator;
            public readonly Messages Messages = new Messages();
            public readonly List<Exception> Errors = new List<Exception>();
            private readonly Form form = new Form();
            /// <summary>
            /// Saved so Dispose can restore the thread's principal after the test.
            /// </summary>
            private readonly IPrincipal previousPrincipal = Thread.CurrentPrincipal;
            /// <summary>
            /// loads counts DataLoading; endings counts DataLoaded and LoadError together, which is
            /// what Run waits on.
            /// </summary>
            private int loads, endings;

            public Host()
            {
                // The navigator's list panel works on behalf of the signed-in user (its SID claim).
                Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(AcpUserClaims.EsaipUserSid, "S-1-5-21-1") }, "Test"));
                Navigator = new NavigatorControl();
                var engine = new TemplateEngineStandIn();
                var clients = new DataTable("Clients");
                clients.Columns.Add("Id", typeof(int));
                clients.Columns.Add("Name", typeof(string));
                clients.Columns.Add("City", typeof(string));
                // Cities: Москва in rows 1 and 3, Казань in rows 2 and 5, Томск in row 4; the
                // expected city lists in the tests follow this row order.
                clients.Rows.Add(1, "Альфа", "Москва");
                clients.Rows.Add(2, "Бета", "Казань");
                clients.Rows.Add(3, "Гамма", "Москва");
                clients.Rows.Add(4, "Дельта", "Томск");
                clients.Rows.Add(5, "Эпсилон", "Казань");
                engine.AddTable(clients);

                var query = new QueryTemplateType { Name = "Clients", Description = "Клиенты", Source = "Clients" };
                query.Column.Add(new QueryTemplateColumnType { Name = "Id", Type = "int", Caption = "Код" });
                query.Column.Add(new QueryTemplateColumnType { Name = "Name", Type = "string", Caption = "Наименование" });
                query.Column.Add(new QueryTemplateColumnType { Name = "City", Type = "string", Caption = "Город" });
                var queryContainer = new QueryTemplateContainerType { Name = "Clients", Description = "Клиенты" };
                queryContainer.QueryTemplate.Add(query);
                engine.AddTemplate(QueryAddress, queryContainer);

                // The city must be given (no "none" operator); by default the Moscow clients are shown.
                var city = new QueryConditionTemplatePattern { Name = "City", Column = "City", WhereOperator = "eq" };
                // eq has MinOccurs and MaxOccurs 1; in is given MaxOccurs -1, and the first test
                // passes it two values.
                city.Operator.Add(new QueryConditionTemplateOperationType { Id = "eq", Caption = "Равно", MinOccurs = 1, MaxOccurs = 1 });
                city.Operator.Add(new QueryConditionTemplateOperationType { Id = "in", Caption = "В списке", MinOccurs = 1, MaxOccurs = -1 });
                // The pattern's preset value, used with its default eq operator.
                city.Value.Add("Москва");
                var conditions = new QueryConditionTemplateType { Name = "Clients" };
                conditions.Pattern.Add(city);
                var conditionsContainer = new QueryConditionTemplateContainerType();
                conditionsContainer.QueryConditionTemplate.Add(conditions);
                engine.AddTemplate(ConditionsAddress, conditionsContainer);

                var services = new ServiceContainer();
                services.AddService(typeof(IDistributedTemplateEngineService), engine);
                services.AddService(typeof(IUcResourceManagersService), new UcResourceManagersService(null));
                services.AddService(typeof(IInstrumentationService), new InstrumentationService());
                services.AddService(typeof(IUcMessageService), Messages);

                Navigator.Dock = DockStyle.Fill;
                form.Controls.Add(Navigator);
                form.Show();
                Navigator.DataLoading += (s, e) => loads++;
                Navigator.LoadError += (s, e) => { Errors.Add(e.Error); endings++; };
                Navigator.DataLoaded += (s, e) => endings++;
                // Settings come last, once the services and the event handlers are in place.
                Navigator.SetSettings(null, services, QueryAddress, null, ConditionsAddress);
            }

            public int Loads => loads;

            public string[] Cities => Navigator.FilteredRows.Select(r => (string)r["City"]).ToArray();

            /// <summary>Runs a navigator method and waits until it has loaded the data or reported an error.</summary>
            public void Run(Action<NavigatorControl> action)
            {
                // Taking the count before the action means only an end raised after this call
                // stops the wait.
                int ends = endings;
                action(Navigator);
                DateTime until = DateTime.Now.AddSeconds(20);
                // The wait gives up after 20 seconds without failing; the assertions that follow
                // report a load that never ended.
                while (endings == ends && DateTime.Now < until)
                {
                    // Pumping messages lets the form process its queued work and events while the
                    // test thread waits.
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
            }

            public UserCondition City => Navigator.UserConditions.Single(c => c.ColumnName == "City");

            public void Dispose()
            {
                form.Dispose();
                // Disposing the form also disposes the navigator placed on it.
                Thread.CurrentPrincipal = previousPrincipal;
            }
        }

        [Fact]
        public void LoadAndExecuteShowsTheRowsOfTheDefaultConditionAndRefreshTheRowsOfTheUsersCondition()
        {
            using (var host = new Host())
            {
                // The default condition City eq Москва selects rows 1 and 3.
                host.Run(n => n.LoadAndExecute());
                Assert.Empty(host.Errors);
                Assert.Equal(new[] { "Москва", "Москва" }, host.Cities);

                // Switching to in with Казань and Томск selects rows 2, 4 and 5, returned in table
                // order.
                host.City.ApplyWhereOperator("in");
                host.City.SetValues("Казань", "Томск");
                host.Run(n => n.RefreshData());
                Assert.Empty(host.Errors);
                Assert.Equal(new[] { "Казань", "Томск", "Казань" }, host.Cities);
            }
        }

        [Fact]
        public void SavedConditionsLoadBack()
        {
            using (var host = new Host())
            {
                host.Run(n => n.LoadAndExecute());
                host.City.SetValues("Томск");
                // The path is computed up front so the finally block can delete the saved file.
                string file = Path.Combine(ConditionsFileDialog.GetFolder(QueryAddress.OriginalString), "Томск" + ConditionsFileDialog.FileExtension);
                try
                {
                    // The save dialog is answered with the name Томск, which must produce the file
                    // at the computed path.
                    PressToolButton(host.Navigator, "btnFilterSave", dialog => dialog.FileName = "Томск");
                    Assert.True(File.Exists(file));

                    host.City.SetValues("Казань");
                    // Loading the saved file replaces the Казань value set just before with Томск.
                    PressToolButton(host.Navigator, "btnFilterLoad", dialog => dialog.FileName = "Томск");
                    Assert.Equal(new[] { "Томск" }, host.City.Values);

                    host.Run(n => n.RefreshData());
                    // Only row 4 is in Томск.
                    Assert.Equal(new[] { "Томск" }, host.Cities);
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void AConditionWithoutItsRequiredValueIsReportedAndNoQueryRuns()
        {
            using (var host = new Host())
            {
                host.Run(n => n.LoadAndExecute());
                // Loads is read after the first run, so any later DataLoading would show in the
                // count.
                int loads = host.Loads;

                // Giving no values at all breaks the required condition.
                host.City.SetValues();
                host.Run(n => n.RefreshData());

                // RefreshData must refuse before loading: no DataLoading, one LoadError carrying
                // InvalidConditionsException, and a warning shown to the user.
                Assert.Equal(loads, host.Loads);
                Assert.IsType<InvalidConditionsException>(Assert.Single(host.Errors));
                MessageInfoContext message = host.Messages.Shown.Last();
                Assert.Equal(MessageCategory.Warning, message.Category);
                Assert.Contains("требуется обязательное задание условий", message.Message);
            }
        }

        /// <summary>
        /// Presses a button of the navigator's tool strip; the conditions file dialog it opens is answered
        /// by <paramref name="answer"/> and OK.
        /// </summary>
        private static void PressToolButton(NavigatorControl navigator, string name, Action<ConditionsFileDialog> answer)
        {
            // The timer polls every 50 ms for a visible ConditionsFileDialog, answers it once and
            // stops; its ticks are handled by whatever message loop runs on this thread, including
            // a modal dialog's.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                ConditionsFileDialog dialog = Application.OpenForms.OfType<ConditionsFileDialog>().FirstOrDefault();
                if (dialog == null || !dialog.Visible)
                    return;
                timer.Stop();
                answer(dialog);
                // Setting DialogResult on a modal form closes it with that result.
                dialog.DialogResult = DialogResult.OK;
            };
            timer.Start();
            // The tool strip is picked by which one holds an item with the given key.
            ToolStrip strip = navigator.Controls.OfType<ToolStrip>().Single(t => t.Items.ContainsKey(name));
            strip.Items[name].PerformClick();
            // The timer is disposed once the click has returned.
            timer.Dispose();
        }
    }
}
