using System;
using System.Collections;
using System.Collections.Generic;
using LorreNor.Communication.Transport;

namespace LorreNor.Communication
{
    /// <summary>
    /// Описывает список зарегистрированных транспортных каналов для сторон-получателей WCF-вызовов.
    /// </summary>
    [Serializable]
    public sealed class TransportChannelList: IEnumerable<TransportChannelInfo>
    {
        /// <summary>
        /// Определяет пустой список каналов.
        /// </summary>
        public static readonly TransportChannelList Empty = new TransportChannelList(Array.Empty<TransportChannelInfo>());

        /// <summary>
        /// The dictionary uses the default comparer, so channel names are case-sensitive. A
        /// duplicate name makes Add throw ArgumentException while the list is being built.
        /// </summary>
        private readonly Dictionary<string, TransportChannelInfo> channelList;
        private readonly TransportChannelInfo defaultChannel;

        internal TransportChannelList(IEnumerable<TransportChannelInfo> channelInfoList)
        {
            if (channelInfoList == null) throw new ArgumentNullException(nameof(channelInfoList));
            
            TransportChannelInfo firstChannel = null;
            channelList = new Dictionary<string, TransportChannelInfo>();
            foreach (var chInfo in channelInfoList)
            {
                channelList.Add(chInfo.Name, chInfo);
                // The first channel listed is remembered as the fallback default when none is
                // flagged IsDefault.
                if (firstChannel == null) firstChannel = chInfo;
                
                if (!chInfo.IsDefault) continue;
                
                // Only one channel may be flagged IsDefault; a second one throws. The exception's
                // message is the parameter name.
                if (defaultChannel != null) throw new ArgumentException(nameof(channelInfoList));
                defaultChannel = chInfo;
            }

            // If nothing is flagged, the first channel becomes the default. An empty input leaves
            // DefaultChannel null, as it is for Empty.
            if (defaultChannel == null) defaultChannel = firstChannel;
        }

        
        /// <summary>
        /// Получает информацию о канале по умолчанию.
        /// </summary>
        public TransportChannelInfo DefaultChannel
        {
            get { return defaultChannel; }
        }

        /// <summary>
        /// Получает информацию о канале по его имени.
        /// </summary>
        /// <param name="channelName">Имя канала для его поиска в списке каналов.</param>
        /// <exception cref="ArgumentNullException">Значение параметра <paramref name="channelName"/> не может быть пустым.</exception>
        /// <exception cref="InvalidOperationException">Искомое имя канала <paramref name="channelName"/> отсутствует в списке каналов.</exception>
        public TransportChannelInfo GetChannel(string channelName)
        {
            if (string.IsNullOrEmpty(channelName)) throw new ArgumentNullException(nameof(channelName));

            if (!TryGetChannel(channelName, out var channelInfo))
            {
                // GetChannel throws when the name is not found, while TryGetChannel returns false.
                // Both throw for a null or empty name.
                throw new InvalidOperationException($"Канал с именем [{channelName}] не зарегистрирован");
            }
                
            return channelInfo;
        }

        /// <summary>
        /// Предпринимает попытку поиск канала по его имени <paramref name="channelName"/> и выводит результат
        /// в виде параметра <paramref name="channelInfo"/>.
        /// </summary>
        /// <param name="channelName">Имя канала для поиска в списке каналов. Не может быть null или быть пустой строкой.</param>
        /// <param name="channelInfo">Возвращаемая информация о найденном канале.</param>
        /// <exception cref="ArgumentNullException">Значение параметра <paramref name="channelName"/> не может быть пустым.</exception>
        public bool TryGetChannel(string channelName, out TransportChannelInfo channelInfo)
        {
            if (string.IsNullOrEmpty(channelName)) throw new ArgumentNullException(nameof(channelName));

            return channelList.TryGetValue(channelName, out channelInfo);
        }

        /// <summary>
        /// Возвращает перечислитель зарегистрированных каналов.
        /// </summary>
        public IEnumerator<TransportChannelInfo> GetEnumerator()
        {
            // Enumeration goes over the dictionary's values, and the order is not guaranteed to
            // follow the input order.
            return channelList.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return channelList.Values.GetEnumerator();
        }
    }
}
