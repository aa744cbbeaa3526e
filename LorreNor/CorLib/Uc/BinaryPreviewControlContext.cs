/*
 * Base class for file-based preview contexts. A derived constructor fills SupportedExtensions, and
 * GetPreviewRank returns SuccessRank for binary content whose extension is in that list, or
 * int.MinValue otherwise.
 */
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.CorLib.Uc
{
    abstract class BinaryPreviewControlContext : PreviewControlContext
    {
        protected BinaryPreviewControlContext(string contentName) 
            : base(contentName)
        {
        }

        public IReadOnlyList<string> SupportedExtensions { get; protected set; }
        public IReadOnlyList<string> SupportedMimeTypes { get; protected set; }

        public override int GetPreviewRank(PreviewContent previewContent)
        {
            PreviewContent.Binary binaryPreviewContent = previewContent as PreviewContent.Binary;
            if (binaryPreviewContent == null)
                return int.MinValue;

            string extension = binaryPreviewContent.Extension;

            // Extensions keep their leading dot and are matched ignoring case, so ".PDF" matches
            // ".pdf" but "pdf" does not. SupportedExtensions must be set before this runs.
            return SupportedExtensions.Contains(extension, System.StringComparer.OrdinalIgnoreCase) ? SuccessRank : int.MinValue;
        }
    }
}
