using System.Xaml;

namespace LorreNor.ProcessFlow.Serialization
{
    /// <summary>
    /// Присоединённое свойство сериализационного элемента: идентификатор версии модели, к которой он относится.
    /// </summary>
    public static class VerInfo
    {
        /// <summary>
        /// Идентификатор присоединённого свойства.
        /// </summary>
        public static readonly AttachableMemberIdentifier VersionIdProperty = new AttachableMemberIdentifier(typeof(VerInfo), "VersionId");

        /// <summary>
        /// Записывает в элемент идентификатор версии модели.
        /// </summary>
        public static void SetFrom(Element element, string versionId)
        {
            AttachablePropertyServices.SetProperty(element, VersionIdProperty, versionId);
        }
    }
}
