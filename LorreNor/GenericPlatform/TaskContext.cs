/*
 * Holds the shared state of a running task: its untyped parameter, failure and cancellation flags,
 * recorded exceptions and the task instance it is bound to. SetFailed and SetCancelled may be
 * called from several threads. The first exception goes into a single slot by compare-exchange,
 * and later ones start a list seeded with the first, which the Exception getter reports as one
 * wrapping exception. Copy2Context converts to a typed context by trying the context itself, its
 * result and its parameter in turn.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace LorreNor.GenericPlatform
{
    #region internal class TaskContext: ITaskContext

    internal class TaskContext : ITaskContext
    {
        #region constructors

        /// <summary> Конструктор.</summary>
        internal TaskContext(object untypedParameterValue)
        {
            this.untypedParameterValue = untypedParameterValue;
        }

        /// <summary> Конструктор.</summary>
        internal TaskContext(object untypedParameterValue, Exception exception)
        {
            this.untypedParameterValue = untypedParameterValue;
            this.exception = exception;
            // A context built with an exception starts failed, while isCancelled stays false.
            isFailed = true;
        }

        #endregion constructors

        #region private fields
        private readonly object untypedParameterValue;

        private bool isFailed;
        private bool isCancelled;
        private Exception exception;
        private List<Exception> advancedExceptions;

        private ITaskInstanceInternal taskInstance;
        #endregion private fields

        #region Methods

        #region ITaskResult
        public ITaskInstanceInternal TaskInstanceInternal
        {
            get { return taskInstance; }
        }

        public void SetFailed(Exception ex)
        {
            isFailed = true;
            
            // A null reason is replaced by a generic exception that wraps whatever exception is
            // already stored.
            if (ex is null)
                ex = new GenericTaskException($"Установлен признак некорректности контекста без указания причины.", new[] { exception });

            // The first recorded exception takes the slot and the method ends; later ones fall
            // through to the list.
            if (Interlocked.CompareExchange(ref exception, ex, null) == null)
                return;

            var advEx = advancedExceptions;
            Thread.MemoryBarrier();
            if (advEx == null)
            {
                // Only one thread's list gets installed. The list is seeded with the first
                // exception so the aggregate keeps it: SetFailed(a) then SetFailed(b) leaves
                // exception as a and the list as [a, b].
                Interlocked.CompareExchange(ref advancedExceptions, new List<Exception> { exception }, null);
                advEx = advancedExceptions;
                Thread.MemoryBarrier();
            }

            // The list itself serves as the lock, which the Exception getter shares.
            lock (advEx)
            {
                advEx.Add(ex);
            }
        }

        public void SetCancelled(Exception ex)
        {
            // Shares the exception slot and list with SetFailed, so a cancellation reason recorded
            // after a failure joins the same aggregate. isFailed is not set here.
            isCancelled = true;

            if (ex is null)
                ex = new GenericTaskException($"Установлен признак прерывания исполнения без указания причины.", new[] { exception });

            if (Interlocked.CompareExchange(ref exception, ex, null) == null)
                return;

            var advEx = advancedExceptions;
            Thread.MemoryBarrier();
            if (advEx == null)
            {
                Interlocked.CompareExchange(ref advancedExceptions, new List<Exception> {exception}, null);
                advEx = advancedExceptions;
                Thread.MemoryBarrier();
            }

            lock (advEx)
            {
                advEx.Add(ex);
            }
        }

        #endregion ITaskResult

        #region Methods

        /// <summary> "Разыменовывает" контекст. все протокольные контексты перехватываются прозрачно и приобретают круг обязанностей ITaskContext</summary>
        public virtual TaskContext<TItem1> Copy2Context<TItem1>()
        {
            // попытка приобрести необходимый контекст как исходный
            if (this is TItem1)
                return new TaskContext<TItem1>(this);

            // попытка приобрести необходимый контекст как внутренний контекст запущенной задачи
            if (GetResult() is TItem1 value)
                return new TaskContext<TItem1>(value);

            // в случае если необходим контекст входного параметра
            if (UntypedParameterValue is TItem1 parameterValue)
                return new TaskContext<TItem1>(parameterValue);

            // в случае невостребованости контекстов - возвращаем текущий контекст (не соответствует контракту)
            return new TaskContext<TItem1>(this);
        }

        /// <summary> "Разыменовывает" контекст. все протокольные контексты перехватываются прозрачно и приобретают круг обязанностей ITaskContext</summary>
        public virtual TaskContext<TItem1, TItem2> Copy2Context<TItem1, TItem2>()
        {
            // Both constructions go through the typed context's object constructor. In the
            // fallback, this is not a TItem2, so the cast inside that constructor fails and the
            // returned context is marked failed.
            if (this is TItem2)
                return new TaskContext<TItem1, TItem2>(this);

            object result = GetResult();
            return result is TItem2 ? new TaskContext<TItem1, TItem2>(result) : new TaskContext<TItem1, TItem2>(this);
        }

        #endregion Methods

        #region internal
        protected virtual object GetResult()
        {
            // In the base class the result is the parameter, so the result and parameter checks in
            // Copy2Context<TItem1> see the same value. The generic subclass overrides this with
            // its own result.
            return untypedParameterValue; 
        }

        internal void BindToGenericTask(ITaskInstanceInternal newTaskInstanceInternal)
        {
            // Until this binding is made, CancellationToken returns None and TaskInstance is null.
            taskInstance = newTaskInstanceInternal;
        }
        #endregion internal

        #endregion Methods

        #region ITaskResult

        public object UntypedParameterValue
        {
            get { return untypedParameterValue; }
        }

        public CancellationToken CancellationToken
        {
            get { return taskInstance is null ? CancellationToken.None : taskInstance.CancellationToken; }
        }

        public Exception Exception
        {
            get
            {
                // A compare-exchange of null against null only reads the field, with a full fence.
                var advEx = Interlocked.CompareExchange(ref advancedExceptions, null, null);
                if (advEx == null)
                    return exception;

                lock (advEx)
                {
                    // A new wrapper is built from the list on each read, while holding the list's
                    // lock.
                    return new GenericTaskException($"Установлен признак некорректности контекста. Данное исключение содержит множество вложенных исключений.", advEx);
                }
            }
        }

        public bool IsCancelled
        {
            get { return isCancelled; }
        }

        public bool IsFailed
        {
            get { return isFailed; }
        }

        public object UntypedResultValue { get { return GetResult(); } }

        public virtual bool HasResult
        {
            // The base rule counts any non-null result; the generic subclass uses its own flag
            // instead.
            get { return GetResult() != null; }
        }

        public ITaskInstance TaskInstance
        {
            get { return taskInstance; }
        }

        public virtual bool TryGetResult(out object value)
        {
            value = GetResult();
            return value != null;
        }
        #endregion ITaskResult
    }
    #endregion internal class TaskContext: ITaskContext
}
