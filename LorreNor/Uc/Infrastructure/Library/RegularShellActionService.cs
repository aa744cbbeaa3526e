/*
 * Runs the given action over and over on one background thread of below-normal priority, pausing
 * for the interval between runs, until Stop is called. The constructor only prepares the thread;
 * Start launches it, and a Thread can be started only once. Stop sets the volatile terminating
 * flag and then signals the wait event, so a sleeping loop wakes at once instead of finishing its
 * pause. An exception from the action is logged and the loop goes on.
 */
using System;
using System.Diagnostics;
using System.Threading;
using LorreNor.ExceptionHandling;
using LorreNor.Instrumentation;

namespace LorreNor.Uc.Infrastructure.Library
{
    internal class RegularShellActionService
    {
        private readonly Action action;

        private readonly IExceptionHandlingService exceptionHandlingService;

        private readonly IInstrumentationService instrumentation;

        private TimeSpan interval;

        private readonly Thread thread;

        private readonly ManualResetEvent wait;

        private volatile bool terminating;

        internal RegularShellActionService(TimeSpan interval, IInstrumentationService instrumentation, IExceptionHandlingService exceptionHandlingService, Action action)
        {
            this.instrumentation = instrumentation ?? throw new ArgumentNullException("instrumentation");
            this.exceptionHandlingService = exceptionHandlingService ?? throw new ArgumentNullException("exceptionHandlingService");
            this.action = action ?? throw new ArgumentNullException("action");
            this.interval = interval;
            this.wait = new ManualResetEvent(false);
            this.terminating = false;
            this.thread = new Thread(ActivateAction)
            {
                IsBackground = true,
                Priority = ThreadPriority.BelowNormal,
                Name = "RegularShellActionService"
            };
        }

        public bool Terminating
        {
            get { return terminating; }
        }

        private void ActivateAction()
        {
            this.instrumentation.CreateProfilingEntry(TraceEventType.Start, 3, "Garvanex-Core-UC-RegularShellAction-Service", 100)
                .SetMessage("Сервис контроля среды запущен.")
                .Write();

            // The action runs once right after Start, before any pause.
            do
            {
                try
                {
                    this.action();
                }
                catch (Exception exception)
                {
                    // One failed run does not end the service; the next run still comes after the
                    // interval.
                    this.exceptionHandlingService.LogException(exception, "Сбой при исполнении регулярного события среды.", (Shared.IReadOnlyServiceCollection)null, "RegularShellActionService.ActivateAction", (IProfilingEntry)null);
                }

                // The flag is checked right after the action, so a Stop that comes during a run
                // does not cost one more full pause.
                if (terminating)
                {
                    break;
                }

                // The interval is read again on each pass, so SetInterval takes effect at the next
                // pause; Stop's Set ends the pause early.
                wait.WaitOne(interval);
            }
            while (!terminating);

            this.instrumentation.CreateProfilingEntry(TraceEventType.Stop, 3, "Garvanex-Core-UC-RegularShellAction-Service", 100)
                .SetMessage("Сервис контроля среды остановлен.")
                .Write();
        }

        public void SetInterval(TimeSpan newInterval)
        {
            interval = newInterval;
        }

        public void Start()
        {
            thread.Start();
        }

        public void Stop()
        {
            terminating = true;
            wait.Set();
            // Blocks the caller until the loop has exited and the stop entry has been written.
            thread.Join();
        }
    }
}
