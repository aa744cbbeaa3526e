using System;

namespace LorreNor.CompositeEnvironment
{
    /// <summary>
    /// Compose puts the part into working state and Dispose releases what it allocated.
    /// </summary>
    public interface IComposablePart : IDisposable
    {
        /// <summary>
        /// Приводит подчиненный компонент в рабочее состояние. Выделяет необходимые ресурсы.
        /// </summary>
        void Compose();
    }
}
