/*
 * A view model fetches a generated report for a request and exposes it with loading and error
 * state for binding. LoadDocument runs on the caller's thread: it detaches and disposes the
 * current report, marks loading, and starts a reusable background task with an immutable context.
 * That task, LoadDocumentAsync, looks up the request and loads the first report blob. Either
 * SuccessedLoadDocument or FailedLoadDocument then settles the state. The report field and the
 * disposed flag are shared between loading, the continuations and Dispose, and they change only
 * under locker. Errors set HasErrors and OperationMessage and go to the instrumentation service
 * when one was found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using LorreNor.GenericPlatform;
using LorreNor.Instrumentation;
using LorreNor.Utils;
using GalveBex.BlobInfrastructure;
using Stimulsoft.Report;

namespace LorreNor.ReportGenerator;

/// <summary>
/// Root ViewModel of ReportViewerControl
/// </summary>
internal class RootReportViewModel : INotifyPropertyChanged, IDisposable
{
    public RootReportViewModel(ITaskFactory taskFactory)
    {
        this.taskFactory = taskFactory;

        // One task pipeline is built here and reused by every call to LoadDocument.
        this.loadDocumentTask = AsyncTask<AsyncResult>.Create<AsyncContext>(LoadDocumentAsync);

        var successTask = UserInterfaceTask.Create<AsyncResult>(SuccessedLoadDocument);
        var failedTask = UserInterfaceTask.Create<ITaskContext>(FailedLoadDocument);

        // The success continuation receives the AsyncResult, and the failure continuation receives
        // the task context.
        this.loadDocumentTask.ContinueWith(successTask, failedTask);
    }

    public StiReport Report
    {
        get
        {
            return report;
        }
    }

    /// <summary>
    /// Gets/sets flag of loading
    /// </summary>
    public bool IsLoading
    {
        get { return isLoading; }
        private set
        {
            if (isLoading != value)
            {
                isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }
    }

    /// <summary>
    /// Gets/sets flag of errors
    /// </summary>
    public bool HasErrors
    {
        get { return hasErrors; }
        private set
        {
            if (hasErrors != value)
            {
                hasErrors = value;
                OnPropertyChanged("HasErrors");
            }
        }
    }

    /// <summary>
    /// Gets/sets operation message
    /// </summary>
    public string OperationMessage
    {
        get { return operationMessage; }
        private set
        {
            if (operationMessage != value)
            {
                operationMessage = value;
                OnPropertyChanged("OperationMessage");
            }
        }
    }

    /// <summary>
    /// Сбрасывает состояние ошибки модели.
    /// </summary>
    public void ResetErrorState()
    {
        HasErrors = false;
        OperationMessage = null;
    }

    #region Async calls

    /// <summary>
    /// Throws on a null environment, an undefined token or a disposed model. The control checks the
    /// same conditions first and returns instead of calling.
    /// </summary>
    internal void LoadDocument(IServiceProvider environment, RequestPublicToken requestToken)
    {
        if (environment == null)
            throw new ArgumentNullException("environment");

        if (requestToken.IsUndefined)
            throw new ArgumentException("Описатель заявки в неопределенном состоянии", "requestToken");

        if (isDisposed)
            throw new ObjectDisposedException(string.Empty);

        StiReport reportToDispose;
        // The report is detached under the lock. The Report change is raised while the field is
        // already null, so bindings see null before the old object is disposed.
        lock (locker)
        {
            reportToDispose = report;
            report = null;
        }

        if (reportToDispose != null)
        {
            OnPropertyChanged("Report");
            reportToDispose.Dispose();
        }
        
        // Both continuations set IsLoading back to false in their finally blocks.
        IsLoading = true;
        ResetErrorState();

        // This is stored for each load and may be null, in which case LogException writes nothing.
        instrumentationService = (IInstrumentationService)environment.GetService(typeof(IInstrumentationService));
        var reportGeneratorService = (IReportGeneratorInternalService)environment.GetService(typeof(IReportGeneratorInternalService));

        // The background task reads only this context and not the view model's fields.
        var context = new AsyncContext(reportGeneratorService, requestToken);

        taskFactory.Run(loadDocumentTask, context);
    }

    private const string ReportBlobType = "StiReportDocument";

    /// <summary>
    /// Returns either a loaded report or a message for the user. The message covers a missing
    /// request, a request with Error status, a request not yet Executed, or no file of the report
    /// blob type. Exceptions are not caught here.
    /// </summary>
    private AsyncResult LoadDocumentAsync(AsyncContext context, ITaskContext taskContext)
    {
        if (context == null)
            throw new ArgumentNullException("context");

        if (taskContext == null)
            throw new ArgumentNullException("taskContext");

        IReportRequest request;
        if (!context.ReportGeneratorService.TryGetReport(context.RequestToken, out request))
            return new AsyncResult(null, "Заявка с заданным описателем не найдена.");

        if (request.Status == ReportStatus.Error)
            return new AsyncResult(null, "Печатная форма недоступна.");

        if (request.Status != ReportStatus.Executed)
            return new AsyncResult(null, "Исполнение заявки еще не завершено. Печатная форма недоступна.");

        foreach (var reportFile in request.ReportFiles)
        {
            // For example, with files of types X and StiReportDocument, X is skipped and the
            // second entry is loaded. The method returns on the first match, so any later matches
            // are ignored.
            if (!reportFile.FileToken.BlobType.Equals(ReportBlobType))
                continue;

            // The blob is read through ReadRequest with the request token and the blob type, not
            // with the file's own token.
            using (var blob = context.ReportGeneratorService.ReadRequest(context.RequestToken, ReportBlobType))
            {
                var report = new StiReport();
                using (var stream = blob.OpenRead())
                {
                    report.LoadDocument(stream);

                    return new AsyncResult(report, null);
                }
            }
        }

        return new AsyncResult(null, "Печатная форма нужного формата не найдена в списке печатных форм заявки.");
    }

    private void SuccessedLoadDocument(AsyncResult resultContext)
    {
        try
        {
            // A load that finishes after disposal is dropped, and the finally block still clears
            // IsLoading.
            if (isDisposed)
                return;

            if (resultContext == null)
            {
                HasErrors = true;
                OperationMessage = "Ошибка реализации асинхранной работы";
                LogException(new ArgumentNullException("resultContext"), "SuccessedLoadDocument", this.operationMessage);
                return;
            }

            // An error message from LoadDocumentAsync means it returned no report, so no report is
            // assigned.
            if (!string.IsNullOrEmpty(resultContext.ErrorMessage))
            {
                HasErrors = true;
                OperationMessage = resultContext.ErrorMessage;
                LogException(new InvalidOperationException(this.operationMessage), "LoadDocumentAsync", "Произошла ошибка при загрузке печатной формы");
                return;
            }

            ResetErrorState();

            StiReport newReport = resultContext.Report;
            StiReport oldReport;
            // isDisposed is checked again under the lock because Dispose may have run since the
            // first check. The new report is then disposed so that nothing holds it.
            lock (locker)
            {
                if (isDisposed)
                {
                    if (newReport != null)
                    {
                        newReport.Dispose();
                    }

                    return;
                }

                oldReport = report;
                report = newReport;
            }

            // Raised outside the lock. The old report is disposed only after consumers have been
            // told about the new one.
            OnPropertyChanged("Report");
            
            if (oldReport != null)
            {
                oldReport.Dispose();
            }
        }
        catch (Exception ex)
        {
            // Any exception while publishing, including one from a PropertyChanged handler, ends
            // as a generic error state.
            HasErrors = true;
            OperationMessage = "Произошла непредвиденная ошибка при обработке печатной формы";
            LogException(ex, "SuccessedLoadDocument", this.operationMessage);
        }
        finally
        {
            IsLoading = false;
        }
    }

    private void FailedLoadDocument(ITaskContext callTaskContext, ITaskContext failedTaskContext)
    {
        try
        {
            if (callTaskContext == null)
            {
                HasErrors = true;
                OperationMessage = "Ошибка реализации асинхранной работы";
                LogException(new ArgumentNullException("callTaskContext"), "FailedLoadDocument", this.operationMessage);
                return;
            }

            // Cancellation is not treated as an error: the message is shown but HasErrors stays
            // false and nothing is logged.
            if (callTaskContext.IsCancelled)
            {
                HasErrors = false;
                OperationMessage = "Действие отменено";
                return;
            }

            HasErrors = true;
            OperationMessage = "Действие отменено по причине непредвиденной ошибки";
            // The exception carried by the task context is logged with the fixed message.
            LogException(callTaskContext.Exception, "FailedLoadDocument", this.operationMessage);
        }
        finally
        {
            IsLoading = false;
        }
    }

    #endregion // Async calls

    #region INotifyPropertyChanged Members

    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Invokes PropertyChanged event
    /// </summary>
    /// <param name="propertyName">Changed property</param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
        // The handler is copied to a local so that an unsubscribe between the null check and the
        // call cannot cause a null invocation.
        var handler = PropertyChanged;
        if (handler != null)
        {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    #endregion

    #region Dispose
    /// <summary>
    /// Destructor
    /// </summary>
    ~RootReportViewModel()
    {
        Dispose(false);
    }

    /// <summary>
    /// Disposing of model
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposing
    /// </summary>
    /// <param name="disposing">Disposing</param>
    private void Dispose(bool disposing)
    {
        // The check outside the lock skips locking on repeat calls. The check inside the lock
        // decides the outcome.
        if (isDisposed)
            return;
        
        StiReport reportToDispose;
        lock (locker)
        {
            // double locking
            if (isDisposed)
            {
                return;
            }

            reportToDispose = report;
            report = null;
            this.isDisposed = true;
        }

        if (reportToDispose != null)
        {
            // PropertyChanged is raised only on explicit disposal, so handlers are not invoked
            // from the finalizer thread.
            if (disposing)
            {
                OnPropertyChanged("Report");
            }

            reportToDispose.Dispose();
        }
    }
    #endregion

    #region Helpers

    /// <summary>
    /// The entry name is ProfilingMessageType joined to methodName. For "FailedLoadDocument" it is
    /// "ReportGenerator-LoadDocument-FailedLoadDocument". Extra items are added before the wrapped
    /// exception, which is stored under "Error".
    /// </summary>
    private void LogException(Exception ex, string methodName, string profilingEntryMessage, Dictionary<string, object> monitoringItems = null)
    {
        var service = instrumentationService;
        if (service == null)
            return;

        var instrumentationMessage = service.CreateProfilingEntry(TraceEventType.Error, 1, ProfilingMessageType + "-" + methodName, 0);
        instrumentationMessage.SetMessage(profilingEntryMessage);

        if (monitoringItems != null && monitoringItems.Count > 0)
        {
            foreach (var kvp in monitoringItems)
            {
                instrumentationMessage.AddMonitoringItem(kvp.Key, kvp.Value);
            }
        }

        instrumentationMessage.AddMonitoringItem("Error", new SerializableWrapper<Exception>(ex));
        service.Write(instrumentationMessage);
    }

    #endregion

    #region Private Classes

    /// <summary>
    /// Immutable input passed from LoadDocument to the background task.
    /// </summary>
    private sealed class AsyncContext
    {
        private readonly RequestPublicToken requestToken;

        public readonly IReportGeneratorInternalService ReportGeneratorService;

        public AsyncContext(
            IReportGeneratorInternalService reportGeneratorService,
            RequestPublicToken requestToken)
        {
            ReportGeneratorService = reportGeneratorService;
            this.requestToken = requestToken;
        }

        public RequestPublicToken RequestToken
        {
            get
            {
                return requestToken;
            }
        }
    }

    /// <summary>
    /// Exactly one of Report and ErrorMessage is set by LoadDocumentAsync.
    /// </summary>
    private sealed class AsyncResult
    {
        public readonly StiReport Report;
        public readonly string ErrorMessage;

        public AsyncResult(StiReport report, string errorMessage)
        {
            Report = report;
            ErrorMessage = errorMessage;
        }
    }

    #endregion

    #region Fields

    /// <summary>
    /// Guards the report field and the switch of isDisposed to true.
    /// </summary>
    private readonly object locker = new object();

    private const string ProfilingMessageType = "ReportGenerator-LoadDocument";

    private readonly ITaskFactory taskFactory;
    private readonly IFunctionTaskWithParameter<AsyncResult, AsyncContext> loadDocumentTask;
    private IInstrumentationService instrumentationService;

    private StiReport report;
    private bool isLoading;
    private bool hasErrors;
    private string operationMessage;

    /// <summary>
    /// Set to true only inside the lock, though it is also read without the lock as a quick check.
    /// </summary>
    private bool isDisposed;
    #endregion
}
