/*
 * Checks that an audit entry built fluently by AuditService and written through a service
 * collection holding an instrumentation service shows up in the trace journal. It appears as a
 * header line followed by indented event name, event type and requisites lines.
 */
using LorreNor.Instrumentation;
using LorreNor.SecurityAudit;
using LorreNor.Shared;
using Xunit;

namespace Tests.SecurityAudit
{
    public class AuditServiceTests
    {
        [Fact]
        public void AnAuditEntryIsWrittenToTheInstrumentationJournalWithItsEventData()
        {
            var services = new RootServiceCollection();
            services.Add<IInstrumentationService>(new InstrumentationService());

            using (var journal = new TraceJournal())
            {
                AuditService.CreateEntry<AuditServiceTests>("Запуск пользовательской задачи", "TryLaunchScenario")
                    .AddEventData("NavigationNodePath", "Документы/Входящие")
                    .AddEventData("Success", "True")
                    .Write(services);

                Assert.Contains("[" + AuditService.MessageType + "] Запуск пользовательской задачи", journal.Text);
                Assert.Contains("  " + AuditFormat.EVENT_NAME + ": Запуск пользовательской задачи", journal.Text);
                // The event type is the generic argument's full name joined by a dot to the second
                // CreateEntry argument, here
                // Tests.SecurityAudit.AuditServiceTests.TryLaunchScenario.
                Assert.Contains("  " + AuditFormat.EVENT_TYPE + ": " + typeof(AuditServiceTests).FullName + ".TryLaunchScenario", journal.Text);
                // Requisites are name=value pairs in the order they were added, each closed by a
                // semicolon, so the two pairs become
                // "NavigationNodePath=Документы/Входящие;Success=True;".
                Assert.Contains("  " + AuditFormat.REQUISITES + ": NavigationNodePath=Документы/Входящие;Success=True;", journal.Text);
            }
        }
    }
}
