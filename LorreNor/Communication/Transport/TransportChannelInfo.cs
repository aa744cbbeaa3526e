using System;

namespace LorreNor.Communication.Transport
{
    /// <summary>
    /// Описывает информацию о транспортном канале
    /// </summary>
    [Serializable]
    public sealed class TransportChannelInfo
    {
        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="TransportChannelInfo"/> 
        /// значениями имени, типа и признака использования по умолчанию к качестве канала для передачи в данном сервере.
        /// </summary>
        /// <param name="channelName">Имя канала.</param>
        /// <param name="channelType">Тип канала.</param>
        /// <param name="isDefault">Признак использования данного канала по умолчанию.</param>
        /// <param name="supportsPiggyBacking">Признак поддержки канала коммуникационным слоем "piggy-backing"</param>
        public TransportChannelInfo(string channelName, string channelType, bool isDefault, bool supportsPiggyBacking)
        {
            // Both name and type must be non-empty. The exception raised is ArgumentNullException
            // even for an empty string.
            if (string.IsNullOrEmpty(channelName)) throw new ArgumentNullException(nameof(channelName));
            if (string.IsNullOrEmpty(channelType)) throw new ArgumentNullException(nameof(channelType));

            Name = channelName;
            ChannelType = channelType;
            // IsDefault is fixed at construction. TransportChannelList allows at most one channel
            // with it set.
            IsDefault = isDefault;
            // SupportsPiggyBacking is given here but has a public setter, so it can be changed
            // after the channel has been added to a list. ClientConfiguration is not set here and
            // stays null until assigned.
            SupportsPiggyBacking = supportsPiggyBacking;
        }

        /// <summary>
        /// Получает имя привязки.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Получает тип привязки.
        /// </summary>
        public string ChannelType { get; private set; }

        /// <summary>
        /// Получает признак использования привязки по умолчанию.
        /// </summary>
        public bool IsDefault { get; private set; }
        /// <summary>
        /// Предоставляет клиентскую конфигурацию канала, описывающую целевую конечную точку сервера для заданного имени канала.
        /// Значением транслируется в формат, понятный конкретному транспортному протоколу.
        /// </summary>
        public object? ClientConfiguration { get; set; }
        /// <summary>
        /// Определяет, может ли режим "piggy-backing" быть включен для данного канала
        /// </summary>
        public bool SupportsPiggyBacking { get; set; }
    }
}
