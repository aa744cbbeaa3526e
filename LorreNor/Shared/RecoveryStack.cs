namespace LorreNor.Shared
{
    using System;
    using System.Collections.Generic;

    /// <summary>Стек для различных отставновочных процедур.</summary>
    internal sealed class RecoveryStack : IRecoveryStack
    {
        /// <summary>Стек восстановления.</summary>
        private readonly Stack<IRequiresRecovery> recoveries;

        /// <summary>Объект блокировки.</summary>
        private readonly object lockObj;


        /// <summary>Инициализирует экземпляр класса <see cref="RecoveryStack"/>.</summary>
        public RecoveryStack()
        {
            this.recoveries = new Stack<IRequiresRecovery>();
            this.lockObj = new object();
        }


        /// <summary>Получает количество объектов в стеке восстановления.</summary>
        public int Count
        {
            get
            {
                lock (this.lockObj)
                {
                    return this.recoveries.Count;
                }
            }
        }


        /// <summary>Добавляет объект восстановления в стек на выполнение.</summary>
        /// <param name="recovery">Объект восстановления.</param>
        /// <exception cref="ArgumentNullException"><paramref name="recovery"/> равен null.</exception>
        public void Add(IRequiresRecovery recovery)
        {
            if (recovery == null)
                throw new ArgumentNullException("recovery");

            lock (this.lockObj)
            {
                // Items are stacked so that recovery runs in reverse order of registration,
                // undoing the last acquired resource first.
                this.recoveries.Push(recovery);
            }
        }

        /// <summary>Выполняет отставновку всех объектов находящихся в стеке. Если возникли ошибки, то происходит проброс первой из них.</summary>
        public void ExecuteRecovery()
        {
            lock (this.lockObj)
            {
                // Each item is popped before Recover runs; a throwing recovery does not stop the loop,
                // and the first error is rethrown once the stack is empty.
                Exception firstError = null;
                while (this.recoveries.Count > 0)
                {
                    try
                    {
                        this.recoveries.Pop().Recover();
                    }
                    catch (Exception ex)
                    {
                        if (firstError == null)
                            firstError = ex;
                    }
                }

                if (firstError != null)
                    throw firstError;
            }
        }
    }
}
