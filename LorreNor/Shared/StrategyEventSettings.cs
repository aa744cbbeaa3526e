namespace LorreNor.Shared
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Описывает настройки привязки событий к вызовам цепочек стратегий.
    /// </summary>
    [DebuggerDisplay("{this.name}: {this.chainName} [{this.direction}]")]
    [Serializable]
    internal sealed class StrategyEventSettings
    {
        /// <summary>
        /// No equality is defined, so two settings with the same values are still different objects
        /// when compared or used as keys.
        /// </summary>
        private readonly ApplyDirection direction;
        private readonly string chainName;
        private readonly string name;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="StrategyEventSettings"/>.
        /// </summary>
        /// <param name="name">Имя события.</param>
        /// <param name="chainName">Имя цепочки обработчиков, посылаемых в указанное событие.</param>
        /// <param name="direction">Направление подписки (обработки) события относительно базовой подписки</param>
        public StrategyEventSettings(string name, string chainName, ApplyDirection direction)
        {
            // Unlike EventBind, nothing is validated here: name and chainName may be null or
            // empty.
            this.name = name;
            this.chainName = chainName;
            this.direction = direction;
        }

        /// <summary>
        /// Имя события.
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Имя цепочки обработчиков, посылаемых в указанное событие.
        /// </summary>
        public string ChainName
        {
            get { return this.chainName; }
        }

        /// <summary>
        /// Направление подписки (обработки) события относительно базовой подписки.
        /// </summary>
        public ApplyDirection Direction
        {
            get { return this.direction; }
        }
    }
}
