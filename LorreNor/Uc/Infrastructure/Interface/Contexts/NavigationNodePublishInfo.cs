using System;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Подробная информация о публикации.
    /// </summary>
    [Serializable]
    public class NavigationNodePublishInfo
    {
        /// <summary>
        /// Конструктор класса <see cref="NavigationNodePublishInfo" />.
        /// </summary>
        /// <param name="publicName">Публичное наименование публичного прикладного узла.</param>
        public NavigationNodePublishInfo(string publicName)
            : this(publicName, null, null, null) { }

        /// <summary>
        /// Конструктор класса <see cref="NavigationNodePublishInfo" />.
        /// </summary>
        /// <param name="publicName">Публичное наименование публичного прикладного узла.</param>
        /// <param name="inParameterInfos">Описание входных параметров публичного прикладного узла.</param>
        /// <param name="outParameterInfos">Описание выходных параметров публичного прикладного узла.</param>
        /// <param name="windowCloseParameterInfos">Описание параметров закрывающегося окна публичного прикладного узла.</param>
        public NavigationNodePublishInfo(string publicName, PublicNodeParameterInfo[] inParameterInfos, PublicNodeParameterInfo[] outParameterInfos, PublicNodeParameterInfo[] windowCloseParameterInfos)
        {
            // An empty name is rejected as well, with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(publicName))
                throw new ArgumentNullException("publicName");

            PublicName = publicName;
            // Null arrays become empty collections, so the three collection properties are never
            // null.
            InParameterInfos = new PublicNodeParameterInfoCollection(inParameterInfos ?? new PublicNodeParameterInfo[0]);
            OutParameterInfos = new PublicNodeParameterInfoCollection(outParameterInfos ?? new PublicNodeParameterInfo[0]);
            WindowCloseParameterInfos = new PublicNodeParameterInfoCollection(windowCloseParameterInfos ?? new PublicNodeParameterInfo[0]);
        }

        /// <summary>
        /// Публичное наименование публичного прикладного узла.
        /// </summary>
        public string PublicName { get; private set; }

        /// <summary>
        /// Описание входных параметров публичного прикладного узла.
        /// </summary>
        public PublicNodeParameterInfoCollection InParameterInfos { get; private set; }

        /// <summary>
        /// Описание выходных параметров публичного прикладного узла.
        /// </summary>
        public PublicNodeParameterInfoCollection OutParameterInfos { get; private set; }

        /// <summary>
        /// Описание параметров закрывающегося окна публичного прикладного узла.
        /// </summary>
        public PublicNodeParameterInfoCollection WindowCloseParameterInfos { get; private set; }
    }
}
