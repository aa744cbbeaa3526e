using System.Diagnostics;
using System.Linq;
using LorreNor.GenericPlatform;
using LorreNor.Instrumentation;
using Xunit;

namespace Tests.Part002b
{
    public class InstrumentationTests
    {
        // Communication headers record every header they set at monitoring level 6 and above;
        // the written entry reaches the journal as a LogEntry with one property per item.
        [Fact]
        public void HeadersSetOnAWriteAreJournaledOnlyAtADetailedMonitoringLevel()
        {
            var detailed = new InstrumentationService(6);
            var entry = detailed.CreateProfilingEntry(TraceEventType.Information, 3, "Core-Communication-Headers", 0);
            var headers = new GenericCommunicationHeaders("Req", entry);
            headers.Add("X-Doc", "D-1");
            entry.SetMessage("Заголовки запроса").Write();

            var logged = Assert.Single(detailed.GetJournal());
            Assert.Equal("Core-Communication-Headers", logged.MessageType);
            Assert.Equal("Заголовки запроса", logged.Message);
            Assert.Equal("D-1", logged.ExtendedProperties["Req-GenericCommunicationHeaders-SetHeader[X-Doc]"]);

            var regular = new InstrumentationService(4);
            var quiet = regular.CreateProfilingEntry(TraceEventType.Information, 3, "Core-Communication-Headers", 0);
            new GenericCommunicationHeaders("Req", quiet).Add("X-Doc", "D-1");
            quiet.Write();
            Assert.DoesNotContain(Assert.Single(regular.GetJournal()).ExtendedProperties.Keys, k => k.Contains("SetHeader"));
        }
    }
}
