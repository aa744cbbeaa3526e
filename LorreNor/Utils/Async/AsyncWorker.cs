/*
 * Runs a job that produces a result on a BackgroundWorker thread and delivers that result through
 * events; variants take zero to four parameters. The constructor builds one event-args object
 * holding default(TResult) plus the parameters, and wires up the BackgroundWorker events. Start
 * records the caller's LocalContext id and pointer and starts the worker. RaiseDoWorkEvent hands
 * those values back to LocalContext on the worker thread and passes the shared args to DoWork
 * subscribers. On completion, UiThreadInvoker raises either Complete with the Result held in those
 * args or Failed with the exception a subscriber threw.
 */
using System;
using System.ComponentModel;
using LorreNor.Shared;

namespace LorreNor.Utils.Async
{
    public class AsyncWorker<TResult>
    {
        private readonly BackgroundWorker backgroundWorker;
        /// <summary>
        /// This object is the only channel between DoWork and Complete: RaiseCompleteEvent reads
        /// Result from it after the job. It is not recreated between runs, so a second Start begins
        /// with whatever Result the previous run left.
        /// </summary>
        private readonly AsyncOperationEventArgs<TResult> eventArgs;

        /// <summary>
        /// Written in Start on the calling thread, read in RaiseDoWorkEvent on the worker thread.
        /// </summary>
        private long contextId;
        private IntPtr ptrContext;

        public AsyncWorker()
        {
            // Result starts as default(TResult), for example null or 0, and Complete reports that
            // value if no DoWork subscriber changes it.
            eventArgs = new AsyncOperationEventArgs<TResult>(default(TResult));
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
        }

        public bool IsBusy
        {
            get { return backgroundWorker.IsBusy; }
        }

        public void Start()
        {
            // In this variant the busy check runs before the capture, so a rejected call leaves
            // the running job's captured values unchanged.
            if (IsBusy) throw new InvalidOperationException("Процесс уже выполняется");
            contextId = LocalContext.GetCurrentContextId();
            ptrContext = LocalContext.GetCurrentPtrContext();
            backgroundWorker.RunWorkerAsync();
        }

        public event EventHandler<AsyncOperationEventArgs<TResult>> DoWork;

        public event EventHandler<AsyncOperationCompletedEventArgs<TResult>> Complete;

        public event EventHandler<AsyncOperationFailedEventArgs> Failed;

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the BackgroundWorker's pool thread, and anything thrown below is caught by
            // BackgroundWorker and reported as e.Error.
            RaiseDoWorkEvent();
        }

        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A null Error covers both a successful job and a run with no DoWork subscribers, and
            // both raise Complete.
            if (e.Error == null)
            {
                UiThreadInvoker.Invoke(RaiseCompleteEvent);
            }
            else
            {
                // Exceptions are not rethrown here, so a caller learns of a failure only by
                // subscribing to Failed.
                UiThreadInvoker.Invoke(() => RaiseFailedEvent(e.Error));
            }
        }

        private void RaiseFailedEvent(Exception exception)
        {
            // Copying the delegate to a local first keeps the null check and the call on the same
            // value even if a subscriber is removed in between.
            var handler = Failed;
            if (handler != null) handler(this, new AsyncOperationFailedEventArgs(exception));
        }

        private void RaiseCompleteEvent()
        {
            var handler = Complete;
            if (handler != null)
                handler(this, new AsyncOperationCompletedEventArgs<TResult>(eventArgs.Result));
        }

        private void RaiseDoWorkEvent()
        {
            // Both values go to LocalContext before the handler is read, so DoWork subscribers run
            // only after the state captured in Start has been set on this thread.
            LocalContext.SetContext(contextId);
            LocalContext.SetPtrContext(ptrContext);

            var handler = DoWork;
            if (handler != null)
                handler(this, eventArgs);
        }
    }

    /// <summary>
    /// One-parameter variant: the parameter is fixed in the constructor and travels with Result in
    /// the same args object.
    /// </summary>
    public class AsyncWorker<TResult, TParameter>
    {
        private readonly BackgroundWorker backgroundWorker;
        private readonly AsyncOperationEventArgs<TResult, TParameter> eventArgs;

        private long contextId;
        private IntPtr ptrContext;

        public AsyncWorker(TParameter parameter)
        {
            // The parameter is stored once and each Start reuses it, so running with different
            // input needs a new worker.
            eventArgs = new AsyncOperationEventArgs<TResult, TParameter>(default(TResult), parameter);
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
        }

        public bool IsBusy
        {
            get { return backgroundWorker.IsBusy; }
        }

        public void Start()
        {
            contextId = LocalContext.GetCurrentContextId();
            ptrContext = LocalContext.GetCurrentPtrContext();

            // RunWorkerAsync would itself throw InvalidOperationException when busy; this check
            // replaces that with the class's own message.
            if (IsBusy) throw new InvalidOperationException("Процесс уже выполняется");
            backgroundWorker.RunWorkerAsync();
        }

        public event EventHandler<AsyncOperationEventArgs<TResult, TParameter>> DoWork;

        public event EventHandler<AsyncOperationCompletedEventArgs<TResult>> Complete;

        public event EventHandler<AsyncOperationFailedEventArgs> Failed;

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            RaiseDoWorkEvent();
        }

        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // UiThreadInvoker runs the action inline when already on the UI thread and
                // otherwise posts it to the main form. If the form's handle is not created or is
                // disposed, Complete is never raised.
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
            // Result is read when this method runs, not when the job ends, and with BeginInvoke
            // these are different moments.
            if (handler != null)
                handler(this, new AsyncOperationCompletedEventArgs<TResult>(eventArgs.Result));
        }

        private void RaiseDoWorkEvent()
        {
            LocalContext.SetContext(contextId);
            LocalContext.SetPtrContext(ptrContext);
                
            var handler = DoWork;
            if (handler != null)
                handler(this, eventArgs);
        }
    }

    /// <summary>
    /// Two-parameter variant; the flow matches the one-parameter worker.
    /// </summary>
    public class AsyncWorker<TResult, TParameter1, TParameter2>
    {
        private readonly BackgroundWorker backgroundWorker;
        private readonly AsyncOperationEventArgs<TResult, TParameter1, TParameter2> eventArgs;

        private long contextId;
        private IntPtr ptrContext;

        public AsyncWorker(TParameter1 parameter1, TParameter2 parameter2)
        {
            // Result comes first, ahead of the parameters, in each args constructor used in this
            // file.
            eventArgs = new AsyncOperationEventArgs<TResult, TParameter1, TParameter2>(
                default(TResult),
                parameter1,
                parameter2);
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
        }

        public bool IsBusy
        {
            get { return backgroundWorker.IsBusy; }
        }

        public void Start()
        {
            contextId = LocalContext.GetCurrentContextId();
            ptrContext = LocalContext.GetCurrentPtrContext();

            if (IsBusy) throw new InvalidOperationException("Процесс уже выполняется");
            // Start returns as soon as the job is queued, and the completion events come later
            // from BackgroundWorker.
            backgroundWorker.RunWorkerAsync();
        }

        public event EventHandler<AsyncOperationEventArgs<TResult, TParameter1, TParameter2>> DoWork;

        public event EventHandler<AsyncOperationCompletedEventArgs<TResult>> Complete;

        public event EventHandler<AsyncOperationFailedEventArgs> Failed;

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            RaiseDoWorkEvent();
        }

        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                UiThreadInvoker.Invoke(RaiseCompleteEvent);
            }
            else
            {
                // e.Error holds the exception the DoWork subscriber threw.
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
                handler(this, new AsyncOperationCompletedEventArgs<TResult>(eventArgs.Result));
        }

        private void RaiseDoWorkEvent()
        {
            LocalContext.SetContext(contextId);
            LocalContext.SetPtrContext(ptrContext);

            var handler = DoWork;
            if (handler != null)
                handler(this, eventArgs);
        }
    }

    /// <summary>
    /// Three-parameter variant with the same context handoff and event flow.
    /// </summary>
    public class AsyncWorker<TResult, TParameter1, TParameter2, TParameter3>
    {
        private readonly BackgroundWorker backgroundWorker;
        private readonly AsyncOperationEventArgs<TResult, TParameter1, TParameter2, TParameter3> eventArgs;

        private long contextId;
        private IntPtr ptrContext;

        public AsyncWorker(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3)
        {
            eventArgs = new AsyncOperationEventArgs<TResult, TParameter1, TParameter2, TParameter3>(
                default(TResult),
                parameter1,
                parameter2,
                parameter3);
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
        }

        public bool IsBusy
        {
            get { return backgroundWorker.IsBusy; }
        }

        public void Start()
        {
            contextId = LocalContext.GetCurrentContextId();
            ptrContext = LocalContext.GetCurrentPtrContext();

            if (IsBusy) throw new InvalidOperationException("Процесс уже выполняется");
            backgroundWorker.RunWorkerAsync();
        }

        public event EventHandler<AsyncOperationEventArgs<TResult, TParameter1, TParameter2, TParameter3>> DoWork;

        public event EventHandler<AsyncOperationCompletedEventArgs<TResult>> Complete;

        public event EventHandler<AsyncOperationFailedEventArgs> Failed;

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            RaiseDoWorkEvent();
        }

        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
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
                handler(this, new AsyncOperationCompletedEventArgs<TResult>(eventArgs.Result));
        }

        private void RaiseDoWorkEvent()
        {
            LocalContext.SetContext(contextId);
            LocalContext.SetPtrContext(ptrContext);

            var handler = DoWork;
            if (handler != null)
                handler(this, eventArgs);
        }
    }

    /// <summary>
    /// Four-parameter variant, the widest in this file.
    /// </summary>
    public class AsyncWorker<TResult, TParameter1, TParameter2, TParameter3, TParameter4>
    {
        private readonly BackgroundWorker backgroundWorker;
        private readonly AsyncOperationEventArgs<TResult, TParameter1, TParameter2, TParameter3, TParameter4> eventArgs;

        private long contextId;
        private IntPtr ptrContext;

        public AsyncWorker(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3,
                           TParameter4 parameter4)
        {
            // The four parameters are given once here; Start takes no arguments, so every run uses
            // them.
            eventArgs = new AsyncOperationEventArgs<TResult, TParameter1, TParameter2, TParameter3, TParameter4>(
                default(TResult),
                parameter1,
                parameter2,
                parameter3,
                parameter4);
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
        }

        public bool IsBusy
        {
            get { return backgroundWorker.IsBusy; }
        }

        public void Start()
        {
            contextId = LocalContext.GetCurrentContextId();
            ptrContext = LocalContext.GetCurrentPtrContext();
            
            if (IsBusy) throw new InvalidOperationException("Процесс уже выполняется");
            backgroundWorker.RunWorkerAsync();
        }

        public event EventHandler<AsyncOperationEventArgs<TResult, TParameter1, TParameter2, TParameter3, TParameter4>>
            DoWork;

        public event EventHandler<AsyncOperationCompletedEventArgs<TResult>> Complete;

        public event EventHandler<AsyncOperationFailedEventArgs> Failed;

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            RaiseDoWorkEvent();
        }

        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Runs on whichever thread BackgroundWorker raises RunWorkerCompleted on, and
                // UiThreadInvoker decides whether to call inline or post.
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
                handler(this, new AsyncOperationCompletedEventArgs<TResult>(eventArgs.Result));
        }

        private void RaiseDoWorkEvent()
        {
            // Same order as the other variants: context first, then the DoWork subscribers with
            // the shared args.
            LocalContext.SetContext(contextId);
            LocalContext.SetPtrContext(ptrContext);

            var handler = DoWork;
            if (handler != null)
                handler(this, eventArgs);
        }
    }
}
