/*
 * Checks that GenericCommunicationHeaders writes each header added to it into the profiling entry
 * it was given, and that this depends on the monitoring level of the instrumentation service that
 * created the entry. Each TraceJournal captures trace text only inside its own using block, so the
 * level-6 run and the level-4 run are checked separately against the same added header.
 */
using System.Diagnostics;
using LorreNor.GenericPlatform;
using LorreNor.Instrumentation;
using Xunit;

namespace Tests.GenericPlatform
{
    public class InstrumentationTests
    {
        // Communication headers record every header they set at monitoring level 6 and above;
        // the written entry reaches the journal with one property per item.
        [Fact]
        public void HeadersSetOnAWriteAreJournaledOnlyAtADetailedMonitoringLevel()
        {
            using (var journal = new TraceJournal())
            {
                var detailed = new InstrumentationService(6);
                var entry = detailed.CreateProfilingEntry(TraceEventType.Information, 3, "Core-Communication-Headers", 0);
                var headers = new GenericCommunicationHeaders("Req", entry);
                headers.Add("X-Doc", "D-1");
                // The header is added before Write, so its property is part of the written entry.
                entry.SetMessage("Заголовки запроса").Write();

                Assert.Contains("[Core-Communication-Headers] Заголовки запроса", journal.Text);
                // The property name is built from the prefix passed to the headers, the class
                // name, the SetHeader operation and the header key in brackets.
                Assert.Contains("  Req-GenericCommunicationHeaders-SetHeader[X-Doc]: D-1", journal.Text);
            }

            using (var journal = new TraceJournal())
            {
                var regular = new InstrumentationService(4);
                var quiet = regular.CreateProfilingEntry(TraceEventType.Information, 3, "Core-Communication-Headers", 0);
                new GenericCommunicationHeaders("Req", quiet).Add("X-Doc", "D-1");
                // Even without a message or header properties, the entry still reaches the journal
                // under its category.
                quiet.Write();
                Assert.Contains("[Core-Communication-Headers]", journal.Text);
                Assert.DoesNotContain("SetHeader", journal.Text);
            }
        }
    }
}
