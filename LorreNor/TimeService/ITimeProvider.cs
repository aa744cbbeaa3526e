using LorreNor.Instrumentation;
using System;

namespace LorreNor.TimeService
{
    /// <summary>
    /// Определяет сервис доступа к кэшированному времени
    /// </summary>
    public interface ITimeProvider
    {
        /// <summary>
        /// Возвращает кэшированное время
        /// </summary>
        DateTime GetSystemTime();
    }
}
