using System.Threading;
using System.Threading.Tasks;

namespace LorreNor.AsyncEx
{
    /// <summary>
    /// Событие с ручным сбросом, которого можно ожидать асинхронно: пока оно установлено, все
    /// ожидания завершаются сразу; Reset заводит новое ожидание.
    /// </summary>
    public sealed class AsyncManualResetEvent
    {
        private readonly object sync = new object();
        private TaskCompletionSource<bool> source;

        /// <summary>
        /// Создает событие в заданном состоянии.
        /// </summary>
        public AsyncManualResetEvent(bool set)
        {
            source = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (set)
                source.TrySetResult(true);
        }

        /// <summary>
        /// Событие установлено.
        /// </summary>
        public bool IsSet
        {
            get
            {
                lock (sync)
                    return source.Task.IsCompleted;
            }
        }

        /// <summary>
        /// Устанавливает событие и завершает все ожидания.
        /// </summary>
        public void Set()
        {
            lock (sync)
                source.TrySetResult(true);
        }

        /// <summary>
        /// Сбрасывает событие; уже установленное событие получает новое ожидание.
        /// </summary>
        public void Reset()
        {
            lock (sync)
            {
                if (source.Task.IsCompleted)
                    source = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            }
        }

        /// <summary>
        /// Ожидание установки события.
        /// </summary>
        public Task WaitAsync()
        {
            lock (sync)
                return source.Task;
        }

        /// <summary>
        /// Ожидание установки события с отменой.
        /// </summary>
        public Task WaitAsync(CancellationToken cancellationToken)
        {
            Task waitTask = WaitAsync();
            if (waitTask.IsCompleted || !cancellationToken.CanBeCanceled)
                return waitTask;
            if (cancellationToken.IsCancellationRequested)
                return Task.FromCanceled(cancellationToken);

            var cancelSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            CancellationTokenRegistration registration = cancellationToken.Register(() => cancelSource.TrySetCanceled(cancellationToken));
            waitTask.ContinueWith(_ =>
            {
                registration.Dispose();
                cancelSource.TrySetResult(true);
            }, TaskScheduler.Default);
            return cancelSource.Task;
        }
    }
}
