using System;

namespace LorreNor.Communication
{
    /// <summary>
    /// Описывает детали серверной команды.
    /// </summary>
    [Serializable]
    public abstract class ContextDetails
    {
        /// <summary>
        /// The internal constructor stops code outside this assembly from deriving from the class.
        /// Every member is marked obsolete with error=true, so any use of them fails to compile.
        /// </summary>
        internal ContextDetails()
        {
        }

        /// <summary>
        /// Получает описание серверной команды.
        /// </summary>
        [Obsolete("Данное свойство более не доступно", true)]
        public abstract ContextDescription Description { get; }
        /// <summary>
        /// Получает коммуникационные правила серверной команды.
        /// </summary>
        [Obsolete("Данное свойство более не доступно", true)]
        public abstract TransportRules TransportRules { get; }

        /// <summary>
        /// Получает список каналов, поддерживаемых данной серверной командой.
        /// </summary>
        [Obsolete("Данное свойство более не доступно", true)]
        public abstract TransportChannelList Channels { get; }
    }
}
