using System;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Выполнение задачи с использованием ресурса.</summary>
    public interface IResourceManagedTask<out TContext> : IDisposable
    {
        /// <summary>Контекст выполнения задачи.</summary>
        TContext Context { get; }

        /// <summary>Порядковый номер выполнения задачи.</summary>
        Int64 EntryIndex { get; }

        /// <summary>Порядковый номер окончания выполнения задачи.</summary>
        Int64 ExitIndex { get; }

        /// <summary>Фаза закрытия задачи.</summary>
        Boolean IsDisposed { get; }

        /// <summary>Задача отменена.</summary>
        Boolean IsCanceled { get; }

        /// <summary>Задача завершилась по тайм-ауту.</summary>
        Boolean IsTimeout { get; }

        /// <summary>Крайний период ожидания задачи в миллисекундах.</summary>
        Int64 WaitTime { get; }

        /// <summary>Выполняет ожидание с созданном ранее таймаутом доступа к ресурсу.</summary>
        Boolean Wait();

        /// <summary>Выполняет ожидание с указанием таймаута.</summary>
        /// <param name="timeout">Таймаут в миллисекундах, при значении Timeout.Infinite будет бесконечное ожидание доступа к ресурсу.</param>
        Boolean Wait(Int32 timeout);
    }
}
