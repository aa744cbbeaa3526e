/*
 * Fallback binary context. Any binary content ranks 0, which is above int.MinValue but below the
 * SuccessRank (100) of a context whose extension list matches.
 */
namespace LorreNor.CorLib.Uc
{
    sealed class DefaultBinaryPreviewControlContext : BinaryPreviewControlContext
    {
        public DefaultBinaryPreviewControlContext(string contentName)
            : base(contentName)
        {
        }

        public override int GetPreviewRank(PreviewContent previewContent)
        {
            return (previewContent is PreviewContent.Binary) ? 0 : int.MinValue;
        }
    }
}
