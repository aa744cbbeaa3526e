/*
 * Strategy that blocks the calling thread for a configured number of seconds, either fixed or
 * picked from a range on each call.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

#nullable enable

namespace LorreNor.StressEmulator {
    [StressStrategy(StrategyName)]
    internal sealed class SleepStressStrategy : IStressStrategy {
        private const string StrategyName = "Sleep";

        private int timeoutSingleValue;
        private TimeoutInterval? timeoutInterval;
        private TimeoutModes timeoutMode;

        /// <summary>
        /// Reads the time parameter in seconds. An integer such as 5 sleeps 5 seconds; a range such
        /// as [2..7] picks a value per call from TimeoutInterval; any other text sleeps 0 seconds.
        /// Without a time key the method returns false, and the strategy is left out of the chain.
        /// </summary>
        public bool TryInitialize(string[] methodNames, IDictionary<string, string> configuration, LogMessageHandler logAction) {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            if (!configuration.TryGetValue("time", out var stringValue)) 
                return false;

            if (!int.TryParse(stringValue, out timeoutSingleValue)) {
                // Reached only when time is not an integer, after int.TryParse has already set
                // timeoutSingleValue to 0.
                var match = Regex.Match(stringValue, @"^\[(\d*)\.\.(\d*)\]$");

                if(match.Success) {
                    var stringMinInterval = match.Groups[1].Value;
                    var stringMaxInterval = match.Groups[2].Value;

                    var isTrueMin = int.TryParse(stringMinInterval, out var minInterval);
                    var isTrueMax = int.TryParse(stringMaxInterval, out var maxInterval);

                    // Empty bounds, as in [..], or a minimum above the maximum set no mode here,
                    // so the field keeps the value it had.
                    if(isTrueMin && isTrueMax && minInterval <= maxInterval) {
                        timeoutMode = TimeoutModes.Interval;
                        timeoutInterval = new TimeoutInterval(minInterval, maxInterval);
                    }
                } else {
                    timeoutMode = TimeoutModes.Single;
                    timeoutSingleValue = 0;
                }
            }
            else {
                timeoutMode = TimeoutModes.Single;
            }

            return true;
        }

        /// <summary>
        /// Runs on the caller's thread, so each selected call is delayed by the full sleep.
        /// </summary>
        public void Emulate(string methodName, string? activityKey, int callIndex) {
            if (timeoutMode == TimeoutModes.Single) {
                Thread.Sleep(TimeSpan.FromSeconds(timeoutSingleValue));
            }
            else if (timeoutMode == TimeoutModes.Interval) {
                Thread.Sleep(TimeSpan.FromSeconds(timeoutInterval!.GetRandomValue()));
            }
        }
    }
}
