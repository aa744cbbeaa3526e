using System;
using System.Globalization;

namespace LorreNor.Communication
{
    /// <summary>
    /// Представляет клиенту информацию о выброшенном специально для данного клиента сервером исключении <see cref="ArgumentNullException"/>
    /// </summary>
    [Serializable]
    public sealed class ArgumentNullFault
    {
        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="ArgumentNullFault"/> 
        /// с использованием формата сообщения, который является списком аргументов форматирования.
        /// </summary>
        /// <param name="format">Формат сообщение.</param>
        /// <param name="args">Аргументы формата.</param>
        public ArgumentNullFault(string format, params object[] args) : this(string.Format(CultureInfo.CurrentCulture, format, args)) { }
        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="ArgumentNullFault"/>.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        public ArgumentNullFault(string message)
        {
            // An empty message is rejected along with null, so a fault built through the format
            // overload also fails when the formatted text comes out empty. The exception raised is
            // ArgumentNullException even for an empty string.
            if (string.IsNullOrEmpty(message)) throw new ArgumentNullException(nameof(message));

            // Message has a private setter and is assigned only here, so every instance carries a
            // non-empty message.
            Message = message;
        }

        /// <summary>
        /// Сообщение об ошибке.
        /// </summary>
        public string Message { get; private set; }
    }
}
