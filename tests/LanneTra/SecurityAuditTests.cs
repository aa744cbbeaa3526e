/*
 * Two tests of the security audit library. The first turns an entry token with ten parameters into
 * text and parses it back. The second points the audit log at a new temporary folder before the
 * service starts, then declares an activity, creates an entry, adds an attribute value and writes
 * the entry. It then polls for the log file and checks that the written line holds the object,
 * source, activity and attribute values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LanneTra.Security.Audit;
using LanneTra.Security.Audit.Integration;
using Xunit;

namespace Tests.LanneTra
{
    public class SecurityAuditTests
    {
        /// <summary>
        /// Answers null for every service type, so CreateEntry gets no services from this provider.
        /// </summary>
        private sealed class NoServices : IServiceProvider
        {
            public object GetService(Type serviceType) => null;
        }

        [Fact]
        public void ATokenWithSeveralParametersParsesBack()
        {
            // Ten parameters named DocumentId1 to DocumentId10, each with a random value.
            // Assert.Equal on the arrays compares pair by pair in order, so Parse must keep both
            // the order and the values.
            var parameters = Enumerable.Range(1, 10)
                .Select(i => new KeyValuePair<string, string>("DocumentId" + i, Guid.NewGuid().ToString())).ToArray();
            var token = new SecurityAuditEntryToken(Guid.NewGuid(), typeof(SecurityAuditTests).FullName, "Navigator", "Export",
                "report.xlsx", parameters, nameof(ATokenWithSeveralParametersParsesBack));

            var parsed = SecurityAuditEntryToken.Parse(token.GetToken());
            Assert.Equal(token.EventId, parsed.EventId);
            Assert.Equal(parameters, parsed.Parameters);
        }

        [Fact]
        public void AWrittenEntryLandsInTheSecurityLog()
        {
            // A folder unique to this run, so the polling below finds only the file this test
            // writes.
            string logDir = Path.Combine(Path.GetTempPath(), "lannetra-audit-" + Guid.NewGuid().ToString("N"));
            // Before the service starts: the log goes to logDir and every entry is written, as no
            // audit configuration is downloaded.
            SecurityAuditConfiguration.Instance.ChangeLogPath(logDir, false, true);

            var activity = SecurityAuditActivity.Declare<SecurityAuditTests>("Export", "Экспорт из навигатора", builder => builder
                .SetSourceName("Navigator")
                .AddParameter(SecurityAuditParameterType.String, "dn", "Код прикладной подсистемы"));
            // The collector fills the "dn" parameter declared on the activity; a name that was not
            // declared there would not match it.
            var entry = SecurityAuditService.CreateEntry<SecurityAuditTests>(new NoServices(), activity, "report.xlsx",
                collector => collector.SetParameter("dn", "EKP"));
            Assert.True(entry.ShouldWrite);

            var settings = entry.DeclareAttributes(new List<SecurityAuditAttribute>
            {
                new SecurityAuditAttribute(SecurityAuditParameterType.String, "RowsCount"),
            });
            entry.AddAttributeValue(settings["RowsCount"], "12");
            Thread.Sleep(1500); // the service applies the log path on its first background pass
            entry.Write();

            string text = null;
            // Polls up to 100 times at 100 ms each, about ten seconds in all, and stops as soon as
            // a security_*.log file has been read.
            for (int i = 0; i < 100 && text == null; i++)
            {
                Thread.Sleep(100);
                var file = Directory.Exists(logDir) ? Directory.GetFiles(logDir, "security_*.log").FirstOrDefault() : null;
                if (file != null)
                    text = File.ReadAllText(file);
            }
            Assert.NotNull(text);
            // First throws if no line holds the quoted "AE" token, which fails the test; the
            // asserts that follow check only that line.
            var line = text.Split('\n').First(l => l.Contains("\"AE\""));
            Assert.Contains("\"report.xlsx\"", line);
            Assert.Contains("\"Navigator\"", line);
            Assert.Contains("\"Export\"", line);
            Assert.Contains("\"12\"", line);
        }
    }
}
