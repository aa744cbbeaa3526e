/*
 * Sets up a command environment like the shell's and checks how commands behave in it. NewRoot
 * gives each test its own root WorkItem. Its builder runs CommandStrategy at initialization, so an
 * object added through Items.AddNew has its [CommandHandler] and [CommandChangedHandler] methods
 * hooked to the matching commands. The root also gets the host services and a request queue bound
 * to the test thread. Each test adds views, runs commands through TryExecute, TryChangeStatus or
 * Execute, then checks the returned CommandExecutionResult, the exception handed back and the
 * counters the handlers update.
 */
using System;
using System.Threading;
using LorreNor.ExceptionHandling;
using LorreNor.Instrumentation;
using LorreNor.Uc.Infrastructure.Library.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.BuilderStrategies;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.ObjectBuilder;
using Xunit;

namespace Tests.Cab
{
    /// <summary>
    /// Commands as the shell's command service runs them through WorkItem.Commands: the
    /// [CommandHandler] methods of the objects built in the work items run, status changes reach
    /// the command's [CommandChangedHandler] methods.
    /// </summary>
    public class CabCommandTests
    {
        /// <summary>
        /// The handler attributes of CabJournalView use these constants, so a call finds a handler
        /// only when its name is exactly the same string.
        /// </summary>
        private const string ShowJournal = "command: UnifiedClient.CAI.Interface.ShowServiceJournal";
        /// <summary>
        /// Its handler is registered with CommandScope.Local. The second test shows a Local lookup
        /// from a child work item finds no handler, while the same lookup from the root does.
        /// </summary>
        private const string LocalRefresh = "command:UnifiedClient.CAI.Layout.JournalRefresh";

        /// <summary>
        /// The host's exception handling; the commands here never reach it.
        /// </summary>
        private sealed class CabHostExceptionHandling : IExceptionHandlingService
        {
            /// <summary>
            /// Every member throws NotSupportedException, so any command path that did call into
            /// exception handling would fail the test instead of passing silently.
            /// </summary>
            public IExceptionHandlingHistory CreateHandlingHistory() { throw new NotSupportedException(); }
            public IExceptionHandlingContext CreateHandlingContext(Exception exceptionToHandle, IServiceProvider serviceProvider, IExceptionHandlingHistory history, string eventName) { throw new NotSupportedException(); }
            public IExceptionHandlingContext CreateHandlingContext(Exception exceptionToHandle, IServiceProvider serviceProvider, IExceptionHandlingHistory history, string eventName, IProfilingEntry profilingEntry) { throw new NotSupportedException(); }
            public void HandleException(IExceptionHandlingContext context, string policyNames) { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The counters are public fields so the tests can read them after a command runs. Each
        /// handler only increments its own counter.
        /// </summary>
        public class CabJournalView
        {
            public int Shown;
            public int Refreshed;
            /// <summary>
            /// The first test checks this is the same test instance that was passed as sender to
            /// TryExecute.
            /// </summary>
            public object LastSender;
            public int StatusChanges;

            [CommandHandler(ShowJournal)]
            public void OnShowJournal(object sender, EventArgs e)
            {
                Shown++;
                LastSender = sender;
            }

            /// <summary>
            /// Scoped to the work item that holds the view, which is why only the root's Local
            /// lookup reaches it.
            /// </summary>
            [CommandHandler(LocalRefresh, CommandScope.Local)]
            public void OnRefresh(object sender, EventArgs e)
            {
                Refreshed++;
            }

            [CommandChangedHandler(ShowJournal)]
            public void OnShowJournalChanged(object sender, EventArgs e)
            {
                StatusChanges++;
            }
        }

        /// <summary>
        /// Its only handler always throws. The third test uses it to compare how TryExecute and
        /// Execute report a failing handler.
        /// </summary>
        public class CabFailingView
        {
            [CommandHandler("command: Cab.Fails")]
            public void OnFail(object sender, EventArgs e)
            {
                throw new InvalidOperationException("журнал недоступен");
            }
        }

        private static WorkItem NewRoot()
        {
            var builder = new Builder();
            // Without this strategy, objects added to Items would have no handlers wired, and
            // every TryExecute would give NoHandlersFound.
            builder.Strategies.AddNew<CommandStrategy>(BuilderStage.Initialization);
            builder.Policies.SetDefault<ISingletonPolicy>(new SingletonPolicy(true));
            builder.Policies.SetDefault<ObjectBuiltNotificationPolicy>(new ObjectBuiltNotificationPolicy());
            builder.Policies.SetDefault<IDependencyResolverPolicy>(new WorkItemDependencyResolverPolicy());
            var root = new WorkItem();
            // The builder is attached before any service is added, and BuildUp runs last, once all
            // services are in place.
            root.InitializeRootWorkItem(builder);
            root.Services.Add<IInstrumentationService>(new InstrumentationService());
            root.Services.Add<IExceptionHandlingService>(new CabHostExceptionHandling());
            // Status handlers run on the UI thread, the one the shell's request queue knows.
            root.Services.AddNew<ShellRequestsQueueService>().UiThreadId = Thread.CurrentThread.ManagedThreadId;
            root.BuildUp();
            return root;
        }

        [Fact]
        public void ACommandRunsItsHandlerAndADisabledOneRunsNothing()
        {
            WorkItem root = NewRoot();
            var view = root.Items.AddNew<CabJournalView>();
            Exception exception;

            // Trace: the handler runs once, so Shown is 1, no exception comes back, and the sender
            // is this test.
            CommandExecutionResult result = root.Commands.TryExecute(ShowJournal, CommandHandlerLookupFlag.Directed, this, EventArgs.Empty, "Журнал", out exception);

            Assert.Equal(CommandExecutionResult.Success, result);
            Assert.Null(exception);
            Assert.Equal(1, view.Shown);
            Assert.Same(this, view.LastSender);

            // The command as the shell's command service gets it: made on the first request, it keeps its status.
            Command command = root.Commands[ShowJournal];
            // Disabling the command runs OnShowJournalChanged once. The Command object fetched
            // above then shows Disabled.
            result = root.Commands.TryChangeStatus(ShowJournal, CommandHandlerLookupFlag.Directed, CommandStatus.Disabled, this, EventArgs.Empty, null, out exception);

            Assert.Equal(CommandExecutionResult.Success, result);
            Assert.Equal(CommandStatus.Disabled, command.Status);
            Assert.Equal(1, view.StatusChanges);

            // While the command is disabled, TryExecute returns CommandIsNotEnabled and does not
            // call the handler, so Shown stays 1.
            result = root.Commands.TryExecute(ShowJournal, CommandHandlerLookupFlag.Directed, this, EventArgs.Empty, null, out exception);
            Assert.Equal(CommandExecutionResult.CommandIsNotEnabled, result);
            Assert.Equal(1, view.Shown);

            // After the command is re-enabled, Execute runs the handler again, taking Shown to 2.
            root.Commands.TryChangeStatus(ShowJournal, CommandHandlerLookupFlag.Directed, CommandStatus.Enabled, this, EventArgs.Empty, null, out exception);
            root.Commands.Execute(ShowJournal);
            Assert.Equal(2, view.Shown);
        }

        [Fact]
        public void ADirectedCommandFromAChildReachesTheParentsHandlerButALocalOneDoesNot()
        {
            WorkItem root = NewRoot();
            var view = root.Items.AddNew<CabJournalView>();
            // This child work item holds no handlers of its own. Any handler it reaches through a
            // lookup belongs to the root.
            var child = root.WorkItems.AddNew<WorkItem>("Subsystem");
            Exception exception;

            // A Directed lookup from the child finds the handler on the root's view.
            Assert.Equal(CommandExecutionResult.Success,
                child.Commands.TryExecute(ShowJournal, CommandHandlerLookupFlag.Directed, this, EventArgs.Empty, null, out exception));
            Assert.Equal(1, view.Shown);

            Assert.Equal(CommandExecutionResult.NoHandlersFound,
                child.Commands.TryExecute(LocalRefresh, CommandHandlerLookupFlag.Local, this, EventArgs.Empty, null, out exception));
            Assert.Equal(CommandExecutionResult.Success,
                root.Commands.TryExecute(LocalRefresh, CommandHandlerLookupFlag.Local, this, EventArgs.Empty, null, out exception));
            Assert.Equal(1, view.Refreshed);
        }

        [Fact]
        public void AHandlerThatThrowsIsReportedAsAnExecutionErrorWithItsException()
        {
            WorkItem root = NewRoot();
            // The view is only added to the root; the test keeps no reference because it reads
            // only the result and the exception.
            root.Items.AddNew<CabFailingView>();
            Exception exception;

            CommandExecutionResult result = root.Commands.TryExecute("command: Cab.Fails", CommandHandlerLookupFlag.Directed, this, EventArgs.Empty, null, out exception);

            // TryExecute does not throw. It returns ExecutionError and hands back the handler's
            // own exception through the out parameter.
            Assert.Equal(CommandExecutionResult.ExecutionError, result);
            Assert.IsType<InvalidOperationException>(exception);
            // Execute, unlike TryExecute, lets the handler's exception out to the caller.
            Assert.Throws<InvalidOperationException>(() => root.Commands.Execute("command: Cab.Fails"));
        }

        [Fact]
        public void ARemovedHandlerNoLongerRuns()
        {
            WorkItem root = NewRoot();
            var view = root.Items.AddNew<CabJournalView>();
            // Removing the view from Items unhooks its handlers. The later TryExecute then finds
            // none, and Shown stays 0.
            root.Items.Remove(view);
            Exception exception;

            CommandExecutionResult result = root.Commands.TryExecute(ShowJournal, CommandHandlerLookupFlag.Directed, this, EventArgs.Empty, null, out exception);

            Assert.Equal(CommandExecutionResult.NoHandlersFound, result);
            Assert.Equal(0, view.Shown);
        }
    }
}
