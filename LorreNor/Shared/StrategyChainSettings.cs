namespace LorreNor.Shared
{
    using System;
    using System.Diagnostics;

    /// <summary>Настройки цепочки стратегии.</summary>
    [Serializable]
    [DebuggerDisplay("{this.chainName}  File: {this.configSource}")]
    internal sealed class StrategyChainSettings
    {
        /// <summary>Файл конфигурации.</summary>
        private readonly string configSource;

        /// <summary>Имя цепочки.</summary>
        private readonly string chainName;

        /// <summary>Массив настроек стратегий.</summary>
        private readonly StrategySettings[] strategies;


        /// <summary>Инициализирует экземпляр класса <see cref="StrategyChainSettings"/>.</summary>
        /// <param name="configSource">Файл конфигурации.</param>
        /// <param name="chainName">Имя цепочки.</param>
        /// <param name="strategies">Массив настроек стратегии.</param>
        public StrategyChainSettings(string configSource, string chainName, StrategySettings[] strategies)
        {
            this.configSource = configSource;
            this.chainName = chainName;
            // The array is stored by reference, not copied, so changes to it by the caller show
            // through Strategies.
            this.strategies = strategies;
        }


        /// <summary>Получает значение имени цепочки.</summary>
        public string ChainName => this.chainName;

        /// <summary>Получает значение массива настроек стратегии.</summary>
        public StrategySettings[] Strategies => this.strategies;

        /// <summary>Получает значение файла конфигурации.</summary>
        public string ConfigSource => this.configSource;
    }
}
