/*
 * Preview context that claims only properties content: it ranks that content at SuccessRank and
 * returns int.MinValue for every other kind.
 */
namespace LorreNor.CorLib.Uc
{
    sealed class ContentPropertiesPreviewControlContext : PreviewControlContext
    {
        public ContentPropertiesPreviewControlContext(string controlName)
            : base(controlName)
        {
        }

        public override int GetPreviewRank(PreviewContent previewContent)
        {
            return (previewContent is PreviewContent.Properties) ? SuccessRank : int.MinValue;
        }
    }
}
