using System;
using System.Threading;

namespace LorreNor.GenericPlatform
{
    #region internal static class GenericTasksThreadHelper

    /// <summary>
    /// Static helpers for the short waits and timeout arithmetic used when task instances wait on
    /// each other's state codes.
    /// </summary>
    internal static class GenericTasksThreadHelper
    {
        #region constants
        private const int ProcessorCountRefreshIntervalMs = 30000;
        #endregion constants

        #region Methods

        /// <summary>
        /// Пауза в рамках ожидания состояния
        /// </summary>
        /// <param name="curCode">Запрашиваемая переменная состояния.</param>
        /// <param name="waitCode">Код ожидаемого состояния. Заменяет старый код</param>
        /// <param name="compareCode">Код состояния текущей переменной для возможности осуществелнеия обмена</param>
        /// <param name="spinCount">Количество попыток ожидания</param>
        /// <returns>True в случае если ожидаемое состояние было достигнуто, False в противном случае.</returns>
        internal static bool SpinWait(ref int curCode, int waitCode, int compareCode, int spinCount)
        {
            // At most about 101 probes run, so a large spinCount does not stretch the wait; the
            // loop leaves early at spinIndex 100.
            for (int spinIndex = 0; spinIndex < spinCount; spinIndex++)
            {
                // Compare-exchange with the same value for both arguments is an atomic read that
                // never changes curCode.
                int currentCode = Interlocked.CompareExchange(ref curCode, waitCode, waitCode);
                if (currentCode == compareCode)
                {
                    return true;
                }

                // The first ten rounds busy-spin with doubling length: four cores give 16, 32, 64
                // ... iterations, and round 5 yields instead.
                if (spinIndex < 10)
                {
                    if (spinIndex == 5)
                    {
                        Thread.Yield();
                    }
                    else
                    {
                        // At spinIndex 9 this is ProcessorCount * 2048, so on machines with many
                        // cores a round can last noticeably long.
                        Thread.SpinWait(ProcessorCount * (4 << spinIndex));
                    }
                }
                else if (spinIndex % 20 == 0)
                {
                    Thread.Sleep(1);
                }
                else if ((spinIndex % 5) == 0)
                {
                    Thread.Sleep(0);
                }
                else
                {
                    Thread.Yield();
                }

                // Stops at round 100 even when spinCount is larger; the final re-read below runs
                // only when spinCount is 100 or less.
                if (spinIndex >= 100 && spinIndex % 10 == 0)
                {
                    return false;
                }
            }

            // One last read after the loop, so a change made during the final pause is still
            // reported as success.
            int lastCurCode = Interlocked.CompareExchange(ref curCode, waitCode, waitCode);
            return lastCurCode == compareCode;
        }

        /// <summary>
        /// Пауза в рамках ожидания состояния
        /// </summary>
        /// <param name="curCode">Запрашиваемая переменная состояния.</param>
        /// <param name="waitCode">Код ожидаемого состояния. Заменяет старый код</param>
        /// <param name="compareCode">Код состояния текущей переменной для возможности осуществелнеия обмена</param>
        /// <param name="spinCount">Количество попыток ожидания</param>
        /// <param name="lastCode">Последний прочитанный код</param>
        /// <returns>True в случае если ожидаемое состояние было достигнуто, False в противном случае.</returns>
        internal static bool SpinWait(ref int curCode, int waitCode, int compareCode, int spinCount, out int lastCode)
        {
            // Same back-off as the overload above; lastCode reports the last value read so the
            // caller can see what state blocked the wait.
            for (int spinIndex = 0; spinIndex < spinCount; spinIndex++)
            {
                lastCode = Interlocked.CompareExchange(ref curCode, waitCode, waitCode);
                if (lastCode == compareCode)
                {
                    return true;
                }

                if (spinIndex < 10)
                {
                    if (spinIndex == 5)
                    {
                        Thread.Yield();
                    }
                    else
                    {
                        Thread.SpinWait(ProcessorCount * (4 << spinIndex));
                    }
                }
                else if (spinIndex % 20 == 0)
                {
                    Thread.Sleep(1);
                }
                else if ((spinIndex % 5) == 0)
                {
                    Thread.Sleep(0);
                }
                else
                {
                    Thread.Yield();
                }

                if (spinIndex >= 100 && (spinIndex % 10) == 0)
                {
                    return false;
                }
            }

            lastCode = Interlocked.CompareExchange(ref curCode, waitCode, waitCode);
            return lastCode == compareCode;
        }

        /// <summary>
        /// Текущее значение таймера
        /// </summary>
        internal static uint GetTime()
        {
            // TickCount wraps about every 49.7 days; the cast to uint lets unsigned subtraction
            // give the correct elapsed time across the wrap.
            return (uint) Environment.TickCount;
        }

        /// <summary>
        /// Корректировка значения таймаута
        /// </summary>
        internal static Int32 UpdateTimeOut(uint startTime, int originalWaitMillisecondsTimeout)
        {
            // Unchecked unsigned difference: start 0xFFFFFF00 and now 0x00000100 give 512 ms
            // elapsed.
            uint elapsedMilliseconds = unchecked(GetTime() - startTime);
            // Elapsed time past Int32.MaxValue would turn negative when cast, so it is treated as
            // an expired timeout.
            if (elapsedMilliseconds > Int32.MaxValue)
                return 0;
            int remaining = originalWaitMillisecondsTimeout - (Int32) elapsedMilliseconds;
            // Example: a 1000 ms timeout with 1200 ms elapsed gives -200, which is clamped to 0
            // and never returned negative.
            return (remaining <= 0) ? 0 : remaining;
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Number of processors on this machine.
        /// For efficiency the value is cached but 
        /// revalidated periodically in case processors are dynamically added
        /// </summary>
        internal static int ProcessorCount
        {
            get
            {
                int tickCount = Environment.TickCount;
                int cacheProcessorCount = sProcessorCount;
                // Zero means nothing is cached yet; the unchecked tick difference keeps the 30 s
                // refresh working when TickCount wraps.
                if (cacheProcessorCount == 0 || unchecked(tickCount - sLastProcessorCountRefreshTicks) >= ProcessorCountRefreshIntervalMs)
                {
                    // Concurrent refreshes only store the same system value, so a race between
                    // threads is harmless.
                    sProcessorCount = cacheProcessorCount = Environment.ProcessorCount;
                    sLastProcessorCountRefreshTicks = tickCount;
                }

                return cacheProcessorCount;
            }
        }

        /// <summary> 
        /// Whether this machine has only one processor. 
        /// </summary> 
        internal static bool IsSingleProcessor
        {
            get { return ProcessorCount == 1; }
        }

        /// <summary>
        /// Volatile so readers on other threads see the refreshed count and tick without taking a
        /// lock.
        /// </summary>
        private static volatile int sProcessorCount;
        private static volatile int sLastProcessorCountRefreshTicks;
        #endregion Properties
    }

    #endregion internal static class GenericTasksThreadHelper

}
