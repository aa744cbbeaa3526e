using System.Linq;
using LorreNor.Instrumentation;
using LorreNor.SecurityAudit;
using LorreNor.Shared;
using Xunit;

namespace Tests.Part002c
{
    public class AuditServiceTests
    {
        [Fact]
        public void AnAuditEntryIsWrittenToTheInstrumentationJournalWithItsEventData()
        {
            var services = new RootServiceCollection();
            var instrumentation = new InstrumentationService();
            services.Add<IInstrumentationService>(instrumentation);

            AuditService.CreateEntry<AuditServiceTests>("Запуск пользовательской задачи", "TryLaunchScenario")
                .AddEventData("NavigationNodePath", "Документы/Входящие")
                .AddEventData("Success", "True")
                .Write(services);

            var entry = instrumentation.GetJournal().Single(e => e.MessageType == AuditService.MessageType);
            Assert.Equal("Запуск пользовательской задачи", entry.ExtendedProperties[AuditFormat.EVENT_NAME]);
            Assert.Equal(typeof(AuditServiceTests).FullName + ".TryLaunchScenario", entry.ExtendedProperties[AuditFormat.EVENT_TYPE]);
            Assert.Equal("NavigationNodePath=Документы/Входящие;Success=True;", entry.ExtendedProperties[AuditFormat.REQUISITES]);
        }

        [Fact]
        public void WithoutAnInstrumentationServiceNothingIsWrittenAndTheCallerGoesOn()
        {
            AuditService.CreateEntry<AuditServiceTests>("Событие", "Method")
                .AddEventData("k", "v")
                .Write(new RootServiceCollection());
        }
    }
}
