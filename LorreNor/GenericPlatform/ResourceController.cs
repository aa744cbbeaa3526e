/*
 * Limits how many consumers of a resource execute at once, counting entered, executing and
 * finished consumers under a single lock. A caller calls Enter, which blocks until a slot is free
 * and returns a cookie, then StartExecuting with that cookie, then Exit. Exit frees the slot and
 * wakes the waiting Enter calls. The cookie carries per-consumer flags, so repeated StartExecuting
 * or Exit calls do not change the counts twice. GetUsageInfo returns the counts as one consistent
 * snapshot.
 */
using System;
using System.Threading;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Контекст ресурса: имя ресурса, к которому относится координатор.
    /// </summary>
    public class ResourceContext
    {
        public ResourceContext(string resourceName)
        {
            // An empty name throws ArgumentNullException, just as null does.
            if (string.IsNullOrEmpty(resourceName))
                throw new ArgumentNullException(nameof(resourceName));
            ResourceName = resourceName;
        }

        public string ResourceName { get; }

        public override string ToString()
        {
            return ResourceName;
        }
    }

    /// <summary>
    /// Контекст использования ресурса: ресурс и имя потребителя.
    /// </summary>
    public class ResourceUsageContext : ResourceContext
    {
        public ResourceUsageContext(string resourceName, string consumerName)
            : base(resourceName)
        {
            // A null consumer becomes empty; for example, ("Db", null) prints as "Db:".
            ConsumerName = consumerName ?? string.Empty;
        }

        public string ConsumerName { get; }

        public override string ToString()
        {
            return ResourceName + ":" + ConsumerName;
        }
    }

    /// <summary>
    /// Отметка входа в ресурс.
    /// </summary>
    public sealed class ResourceControllerCookie
    {
        /// <summary>
        /// Internal: cookies come only from Enter. EnterTime is taken in UTC at creation.
        /// </summary>
        internal ResourceControllerCookie(long id, object? context)
        {
            Id = id;
            Context = context;
            EnterTime = DateTime.UtcNow;
        }

        public long Id { get; }

        public object? Context { get; }

        public DateTime EnterTime { get; }

        internal bool IsExecuting { get; set; }

        internal bool IsExited { get; set; }
    }

    /// <summary>
    /// Снимок использования ресурса.
    /// </summary>
    public sealed class ResourceControllerUsageInfo
    {
        public ResourceControllerUsageInfo(int maxConcurrency, int entered, int executing, long totalExecuted)
        {
            MaxConcurrency = maxConcurrency;
            Entered = entered;
            Executing = executing;
            TotalExecuted = totalExecuted;
        }

        public int MaxConcurrency { get; }

        public int Entered { get; }

        public int Executing { get; }

        public long TotalExecuted { get; }
    }

    /// <summary>
    /// Контроллер ресурса: ограничивает число одновременно исполняемых задач.
    /// </summary>
    /// <remarks>
    /// <see cref="Enter"/> регистрирует потребителя и ждет, пока число исполняемых задач станет
    /// меньше предела (и <c>testCanExecute</c>, если задан, вернет true); <see cref="StartExecuting"/>
    /// занимает место, <see cref="Exit"/> освобождает его.
    /// </remarks>
    public class ResourceController<TContext> : IResourceController<TContext>
    {
        /// <summary>
        /// Lock and wait object for every counter below and for the cookie flags.
        /// </summary>
        private readonly object syncRoot = new object();
        /// <summary>
        /// Pre-incremented in Enter, so the first cookie gets Id 1.
        /// </summary>
        private long cookieIndex;
        private int entered;
        private int executing;
        private long totalExecuted;

        public ResourceController(int maxConcurrency)
        {
            // A limit of at least 1 is required; with 0, no Enter call could ever get past its
            // wait loop.
            if (maxConcurrency < 1)
                throw new ArgumentOutOfRangeException(nameof(maxConcurrency));
            MaxConcurrency = maxConcurrency;
        }

        public int MaxConcurrency { get; }

        public ResourceControllerCookie Enter(TContext context, Func<bool>? testCanExecute)
        {
            lock (syncRoot)
            {
                // Waits in steps of 100 ms, so testCanExecute is polled again even when no Exit
                // pulses. The predicate runs while the lock is held. For example, with
                // MaxConcurrency 2 and two executing cookies, Enter waits until an Exit brings
                // executing down to 1.
                while (executing >= MaxConcurrency || (testCanExecute != null && !testCanExecute()))
                    Monitor.Wait(syncRoot, 100);
                // Returning from Enter counts the consumer as entered only; the executing slot is
                // taken later by StartExecuting.
                entered++;
                return new ResourceControllerCookie(++cookieIndex, context);
            }
        }

        public void StartExecuting(ResourceControllerCookie cookie)
        {
            if (cookie == null)
                throw new ArgumentNullException(nameof(cookie));
            lock (syncRoot)
            {
                if (cookie.IsExited)
                    throw new InvalidOperationException("Выход из ресурса уже выполнен.");
                // A second call for the same cookie returns without counting again.
                if (cookie.IsExecuting)
                    return;
                cookie.IsExecuting = true;
                executing++;
            }
        }

        /// <summary>
        /// The executing parameter hides the field, which is why the field is written as
        /// this.executing below.
        /// </summary>
        public void Exit(ResourceControllerCookie cookie, int executing)
        {
            if (cookie == null)
                throw new ArgumentNullException(nameof(cookie));
            lock (syncRoot)
            {
                // Repeated Exit calls are ignored, so counts drop only once per cookie.
                if (cookie.IsExited)
                    return;
                cookie.IsExited = true;
                entered--;
                if (cookie.IsExecuting)
                {
                    this.executing--;
                    // Adds the caller's count, but at least 1: Exit(c, 0) adds 1 and Exit(c, 5)
                    // adds 5. This happens only if the cookie had started executing.
                    totalExecuted += Math.Max(executing, 1);
                }
                // Wakes every waiting Enter; each one checks its condition again, and those still
                // blocked keep waiting.
                Monitor.PulseAll(syncRoot);
            }
        }

        public ResourceControllerUsageInfo GetUsageInfo()
        {
            // Built under the lock, so the four values come from the same moment.
            lock (syncRoot)
                return new ResourceControllerUsageInfo(MaxConcurrency, entered, executing, totalExecuted);
        }
    }
}
