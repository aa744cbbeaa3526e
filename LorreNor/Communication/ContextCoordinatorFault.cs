using System;
using System.Globalization;

namespace LorreNor.Communication
{
    /// <summary>
    /// Представляет клиенту информацию о выброшенном специально для данного клиента сервером исключении <see cref="Exception"/>
    /// </summary>
    [Serializable]
    public sealed class ContextCoordinatorFault
    {
        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="ContextCoordinatorFault"/> 
        /// с использованием формата сообщения, который является списком аргументов форматирования.
        /// </summary>
        /// <param name="format">Формат сообщение.</param>
        /// <param name="args">Аргументы формата.</param>
        public ContextCoordinatorFault(string format, params object[] args) : this(string.Format(CultureInfo.CurrentCulture, format, args)) { }
        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="ContextCoordinatorFault"/>.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        public ContextCoordinatorFault(string message)
        {
            // An empty message is rejected along with null, including one produced by the format
            // overload. The exception raised is ArgumentNullException in both cases.
            if (string.IsNullOrEmpty(message)) throw new ArgumentNullException(nameof(message));

            // Message is assigned only here, so every fault carries non-empty text.
            Message = message;
        }
        
        /// <summary>
        /// Сообщение об ошибке.
        /// </summary>
        public string Message { get; private set; }
    }
}
