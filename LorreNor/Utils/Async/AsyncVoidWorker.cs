/*
 * Runs a job with no result on a BackgroundWorker thread, with three or four fixed arguments, and
 * reports the outcome through events. Start captures the caller's LocalContext id and pointer and
 * then starts the worker. On the worker thread those values are handed back to LocalContext before
 * DoWork subscribers receive the argument object built in the constructor. When the job ends,
 * RunWorkerCompleted passes control to UiThreadInvoker, which raises Complete or Failed through
 * the main form's thread. An exception thrown by a DoWork subscriber is caught by BackgroundWorker
 * and surfaces as Failed carrying that exception.
 */
using System;
using System.ComponentModel;
using LorreNor.Shared;

namespace LorreNor.Utils.Async
{
    public class AsyncVoidWorker<TParameter1, TParameter2, TParameter3>
    {
        private BackgroundWorker m_backgroundWorker;
        /// <summary>
        /// Built once in the constructor and reused for every run, so each Start passes the same
        /// three parameter values to DoWork.
        /// </summary>
        private AsyncVoidOperationEventArgs<TParameter1, TParameter2, TParameter3> _args;

        /// <summary>
        /// Set in Start on the calling thread and read in RaiseDoWorkEvent on the worker thread;
        /// these two fields carry the caller's LocalContext values across the thread switch.
        /// </summary>
        private long contextId;
        private IntPtr ptrContext;

        public AsyncVoidWorker(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3)
        {
            _args = new AsyncVoidOperationEventArgs<TParameter1, TParameter2, TParameter3>(parameter1, parameter2,
                                                                                           parameter3);
            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.DoWork += m_backgroundWorker_DoWork;
            m_backgroundWorker.RunWorkerCompleted += m_backgroundWorker_RunWorkerCompleted;
        }

        private void m_backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            RaiseDoWorkEvent();
        }

        private void m_backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker puts any exception that escaped DoWork into e.Error. Null means the
            // subscribers ran to the end, or that there were none.
            if (e.Error == null)
            {
                UiThreadInvoker.Invoke(RaiseCompleteEvent);
            }
            else
            {
                // The lambda captures e.Error, so the exception is still available if
                // UiThreadInvoker defers the call with BeginInvoke.
                UiThreadInvoker.Invoke(() => RaiseFailedEvent(e.Error));
            }
        }

        private void RaiseFailedEvent(Exception exception)
        {
            var handler = Failed;
            if (handler != null) handler(this, new AsyncOperationFailedEventArgs(exception));
        }

        private void RaiseCompleteEvent()
        {
            var handler = Complete;
            if (handler != null)
                handler(this, new AsyncVoidOperationCompletedEventArgs());
        }

        private void RaiseDoWorkEvent()
        {
            // Runs before the handler is read, so subscribers start only after the values captured
            // in Start have been handed to LocalContext on this thread.
            LocalContext.SetContext(contextId);
            LocalContext.SetPtrContext(ptrContext);

            var handler = DoWork;
            if (handler != null)
                handler(this, _args);
        }

        public bool IsBusy
        {
            get { return m_backgroundWorker.IsBusy; }
        }

        public void Start()
        {
            contextId = LocalContext.GetCurrentContextId();
            ptrContext = LocalContext.GetCurrentPtrContext();

            // BackgroundWorker would itself refuse a second RunWorkerAsync while busy; this check
            // makes the refusal carry the class's own message.
            if (IsBusy) throw new InvalidOperationException("Процесс уже выполняется");
            m_backgroundWorker.RunWorkerAsync();
        }

        public event EventHandler<AsyncVoidOperationEventArgs<TParameter1, TParameter2, TParameter3>> DoWork;

        public event EventHandler<AsyncVoidOperationCompletedEventArgs> Complete;

        public event EventHandler<AsyncOperationFailedEventArgs> Failed;
    }

    /// <summary>
    /// Same flow as the three-parameter worker, with a fourth argument carried in the shared event
    /// args.
    /// </summary>
    public class AsyncVoidWorker<TParameter1, TParameter2, TParameter3, TParameter4>
    {
        private BackgroundWorker m_backgroundWorker;
        private AsyncVoidOperationEventArgs<TParameter1, TParameter2, TParameter3, TParameter4> _args;

        private long contextId;
        private IntPtr ptrContext;

        public AsyncVoidWorker(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3,
                               TParameter4 parameter4)
        {
            _args = new AsyncVoidOperationEventArgs<TParameter1, TParameter2, TParameter3, TParameter4>(
                parameter1,
                parameter2,
                parameter3,
                parameter4);
            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.DoWork += m_backgroundWorker_DoWork;
            m_backgroundWorker.RunWorkerCompleted += m_backgroundWorker_RunWorkerCompleted;
        }

        private void m_backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            RaiseDoWorkEvent();
        }

        private void m_backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                UiThreadInvoker.Invoke(RaiseCompleteEvent);
            }
            else
            {
                UiThreadInvoker.Invoke(() => RaiseFailedEvent(e.Error));
            }
        }

        private void RaiseFailedEvent(Exception exception)
        {
            var handler = Failed;
            if (handler != null) handler(this, new AsyncOperationFailedEventArgs(exception));
        }

        private void RaiseCompleteEvent()
        {
            var handler = Complete;
            if (handler != null)
                handler(this, new AsyncVoidOperationCompletedEventArgs());
        }

        private void RaiseDoWorkEvent()
        {
            LocalContext.SetContext(contextId);
            LocalContext.SetPtrContext(ptrContext);

            var handler = DoWork;
            if (handler != null)
                handler(this, _args);
        }

        public bool IsBusy
        {
            get { return m_backgroundWorker.IsBusy; }
        }

        public void Start()
        {
            contextId = LocalContext.GetCurrentContextId();
            ptrContext = LocalContext.GetCurrentPtrContext();

            if (IsBusy) throw new InvalidOperationException("Процесс уже выполняется");
            m_backgroundWorker.RunWorkerAsync();
        }

        public event EventHandler<AsyncVoidOperationEventArgs<TParameter1, TParameter2, TParameter3, TParameter4>> DoWork;

        public event EventHandler<AsyncVoidOperationCompletedEventArgs> Complete;

        public event EventHandler<AsyncOperationFailedEventArgs> Failed;
    }
}
