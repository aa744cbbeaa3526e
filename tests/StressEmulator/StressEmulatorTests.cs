/*
 * Checks that the stress emulator, started from an XML config written to a temp file, throws
 * configured exceptions on a schedule of calls per method name, and reports a strategy it cannot
 * build through its log callback instead of failing. Each test writes the config, starts the
 * shared singleton `Instance` with a cancellation token, emulates calls and, in `finally`,
 * cancels, stops and deletes the file. The singleton keeps its state between tests, so every test
 * must stop it before the next one starts it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using LorreNor.StressEmulator;
using Xunit;

namespace Tests.StressEmulator
{
    public class StressEmulatorTests
    {
        private static string WriteConfig(string methods)
        {
            // A fresh Guid in the name keeps the config of one test from overwriting that of
            // another.
            var path = Path.Combine(Path.GetTempPath(), "part002b-stress-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, "<stress><methods>" + methods + "</methods></stress>");
            return path;
        }

        [Fact]
        public void AnIterationChainThrowsOnEverySecondCall()
        {
            // The name attribute lists two methods separated by a comma, and the chain's rate of 2
            // with the iteration trigger gives: call 1 passes, call 2 throws, call 3 passes, as
            // the asserts below check.
            var path = WriteConfig(
                "<method name=\"Part002bSave, Part002bLoad\" trigger=\"iteration\">" +
                "<chain rate=\"2\"><strategy name=\"ThrowException\" message=\"сбой\" exception=\"System.InvalidOperationException\" /></chain>" +
                "</method>");
            using (var cts = new CancellationTokenSource())
            {
                try
                {
                    StressEmulatorService.Instance.Start(path, cts.Token);
                    Assert.True(StressEmulatorService.Instance.IsEnabled);

                    StressEmulatorService.Instance.Emulate("Part002bSave", "a");
                    // The exception type and message come from the strategy's exception and
                    // message attributes.
                    var ex = Assert.Throws<InvalidOperationException>(() => StressEmulatorService.Instance.Emulate("Part002bSave", "a"));
                    Assert.Equal("сбой", ex.Message);
                    StressEmulatorService.Instance.Emulate("Part002bSave", "a");
                    // Every name of the list counts its own calls.
                    StressEmulatorService.Instance.Emulate("Part002bLoad", "a");
                    // A name not listed in the config passes without a fault.
                    StressEmulatorService.Instance.Emulate("Part002bOther", "a");
                }
                finally
                {
                    // Runs even when an assert fails, so the emulator is stopped and the temp file
                    // removed before the next test.
                    cts.Cancel();
                    StressEmulatorService.Instance.Stop();
                    File.Delete(path);
                }
            }
        }

        [Fact]
        public void AStrategyMissingItsExceptionParameterIsDroppedAndLogged()
        {
            // The strategy lacks its exception attribute, so it cannot be built.
            var path = WriteConfig(
                "<method name=\"Part002bPrint\" trigger=\"iteration\">" +
                "<chain rate=\"1\"><strategy name=\"ThrowException\" message=\"сбой\" /></chain>" +
                "</method>");
            var messages = new List<string>();
            using (var cts = new CancellationTokenSource())
            {
                try
                {
                    // The log callback collects messages under a lock, and they are read under the
                    // same lock at the end.
                    StressEmulatorService.Instance.Start(path, cts.Token, (type, category, message) => { lock (messages) messages.Add(message); });
                    StressEmulatorService.Instance.Emulate("Part002bPrint", "a");
                    // Both calls return normally: with the broken strategy dropped, the chain has
                    // nothing to throw even at rate 1.
                    StressEmulatorService.Instance.Emulate("Part002bPrint", "a");
                }
                finally
                {
                    cts.Cancel();
                    StressEmulatorService.Instance.Stop();
                    File.Delete(path);
                }
            }
            // The log must hold a line naming the missing parameter.
            lock (messages)
                Assert.Contains(messages, m => m.Contains("[exception]"));
        }
    }
}
