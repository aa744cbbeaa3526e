/*
 * Extension methods that let code holding a GenericContentControllerContentFactory build
 * PreviewContent. Each one passes its arguments unchanged to the PreviewContent static factory of
 * the same name.
 */
using System.Collections.Generic;
using LorreNor.GenericPlatform;
using LorreNor.GenericPlatform.Entities;
using GalveBex.BlobInfrastructure;

namespace LorreNor.CorLib.Uc
{
    public static class PreviewContentFactories
    {
        public static PreviewContent CreateBinaryContent(this GenericContentControllerContentFactory controllerContentFactory,
            string contentName, string extension, CachedBlob cachedBlob)
        {
            return PreviewContent.CreateBinaryContent(contentName, extension, cachedBlob);
        }

        /// <summary>
        /// Same as the overload above, but it also passes print settings for the content.
        /// </summary>
        public static PreviewContent CreateBinaryContent(this GenericContentControllerContentFactory controllerContentFactory,
            string contentName, string extension, CachedBlob cachedBlob, ContentPrintSettings printSettings)
        {
            return PreviewContent.CreateBinaryContent(contentName, extension, cachedBlob, printSettings);
        }

        /// <summary>
        /// Builds binary content from a collection of items instead of one cached blob; the next
        /// overload adds print settings.
        /// </summary>
        public static PreviewContent CreateBinaryContent(this GenericContentControllerContentFactory controllerContentFactory,
            string contentName, string extension, IReadOnlyCollection<PreviewBinaryContentItem> previewContentItems)
        {
            return PreviewContent.CreateBinaryContent(contentName, extension, previewContentItems);
        }

        public static PreviewContent CreateBinaryContent(this GenericContentControllerContentFactory controllerContentFactory,
            string contentName, string extension, IReadOnlyCollection<PreviewBinaryContentItem> previewContentItems, ContentPrintSettings printSettings)
        {
            return PreviewContent.CreateBinaryContent(contentName, extension, previewContentItems, printSettings);
        }

        /// <summary>
        /// Wraps the single content entity in a one-element array, because the PreviewContent
        /// factory takes a collection, and passes an empty string as its second argument.
        /// </summary>
        public static PreviewContent CreatePropertiesContent(this GenericContentControllerContentFactory controllerContentFactory,
            string contentName, LorreNor.GenericPlatform.Entities.Content content)
        {
            return PreviewContent.CreatePropertiesContent(contentName, string.Empty, new[] { content });
        }
    }
}
