/*
 * Maps a dispatcher object to a task factory. Each static handler checks the dispatcher's runtime
 * type. On a match it builds a factory that pairs a UI-thread scheduler with a thread-pool
 * scheduler for the given manager. DelegatedHandler adapts a static try-method to the
 * GenericTaskFactoryHandler base, so both matching rules are exposed as ready-made handler
 * instances.
 */
using System.Windows.Forms;
using System.Windows.Threading;

namespace LorreNor.GenericPlatform
{
    #region internal sealed class Handlers

    internal sealed class Handlers
    {
        #region Fields

        public static readonly GenericTaskFactoryHandler ControlHandler = new DelegatedHandler(ControlObjectFactory);
        public static readonly GenericTaskFactoryHandler DispatcherHandler = new DelegatedHandler(DispatcherObjectFactory);

        #endregion Fields

        #region Methods

        /// <summary>
        /// When the dispatcher is not a Control, this returns false with a null factory, so a
        /// non-matching object is reported rather than thrown on.
        /// </summary>
        private static bool ControlObjectFactory(GenericTasksManager owner, object dispatcher, out AbstractTaskFactory factory)
        {
            Control control = dispatcher as Control;
            if (control is null)
            {
                factory = null;
                return false;
            }

            // The control scheduler is listed first, so MultipleSchedulerFactory offers each task
            // to it before the thread pool. Each successful call builds new scheduler instances.
            factory = new MultipleSchedulerFactory(owner, new ControlTaskScheduler(owner, control), new ThreadPoolTaskScheduler(owner));
            return true;
        }

        private static bool DispatcherObjectFactory(GenericTasksManager owner, object dispatcher, out AbstractTaskFactory factory)
        {
            DispatcherObject dispatcherObject = dispatcher as DispatcherObject;
            if (dispatcherObject is null)
            {
                factory = null;
                return false;
            }

            // This uses the same ordering as the control case: the dispatcher scheduler is tried
            // before the thread pool.
            factory = new MultipleSchedulerFactory(owner, new DispatcherTaskScheduler(owner, dispatcherObject), new ThreadPoolTaskScheduler(owner));
            return true;
        }

        #endregion Methods

        #region Nested Types

        private sealed class DelegatedHandler : GenericTaskFactoryHandler
        {
            #region Delegates

            public delegate bool TryGetFactoryHandler(GenericTasksManager owner, object dispatcher, out AbstractTaskFactory factory);

            #endregion Delegates

            #region Fields

            private readonly TryGetFactoryHandler factoryHandler;

            #endregion Fields

            #region Constructors

            public DelegatedHandler(TryGetFactoryHandler factoryHandler)
            {
                this.factoryHandler = factoryHandler;
            }

            #endregion Constructors

            #region Methods

            public override bool TryGetFactory(GenericTasksManager owner, object dispatcher, out AbstractTaskFactory factory)
            {
                // Forwards unchanged; only the wrapped method decides the result and sets factory.
                return factoryHandler(owner, dispatcher, out factory);
            }

            #endregion Methods
        }

        #endregion Nested Types
    }

    #endregion internal sealed class Handlers
}
