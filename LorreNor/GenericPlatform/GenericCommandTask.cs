/*
 * Runs a broker task on the thread pool with at most one queued or running copy at a time. The
 * executing flag moves from 0 to 1 when Execute queues the callback and from 1 to 2 when the
 * callback starts; an Execute call that finds it non-zero does nothing. After ExecuteInternal, any
 * exception goes to the broker, the flag returns to 0, the task is unregistered, and
 * TaskProcessing runs after the try block. executionRequest is a separate atomic counter that
 * subclasses raise and lower.
 */
namespace LorreNor.GenericPlatform
{
    using System;
    using System.Threading;

    /// <summary>Задача брокера команд, выполняемая в пуле потоков не более чем в одном экземпляре.</summary>
    internal abstract class GenericCommandTask
    {
        #region Fields

        private Int32 executing;
        private Int32 executionRequest;

        #endregion

        #region Properties

        protected abstract GenericCommandBroker Broker { get; }

        #endregion

        #region Methods

        protected abstract void ExecuteInternal();

        public virtual void Execute()
        {
            if (Interlocked.CompareExchange(ref this.executing, 1, 0) != 0)
                return;

            ThreadPool.QueueUserWorkItem(CallBack);
        }

        public Int32 IncrementRequestIndex()
        {
            return Interlocked.Increment(ref this.executionRequest);
        }

        protected Int32 DecrementRequestIndex(Int32 count)
        {
            return Interlocked.Add(ref this.executionRequest, -count);
        }

        protected Int32 GetCurrentRequestCount()
        {
            return Interlocked.CompareExchange(ref this.executionRequest, 0, 0);
        }

        private void CallBack(Object state)
        {
            GenericCommandBroker broker = Broker;
            if (broker == null)
                return;
            if (Interlocked.CompareExchange(ref this.executing, 2, 1) != 1)
                return;

            try
            {
                ExecuteInternal();
            }
            catch (Exception exception)
            {
                broker.RegisterException("TaskExecution", GetType().Name, exception);
            }
            finally
            {
                Interlocked.Exchange(ref this.executing, 0);
                broker.UnregisterTask(this);
            }

            broker.TaskProcessing();
        }

        #endregion
    }
}
