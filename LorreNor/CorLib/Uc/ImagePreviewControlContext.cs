/*
 * Binary preview context for .jpg, .jpeg, .png and .gif files, matched by extension in the
 * inherited rank check.
 */
using System.Collections.Generic;

namespace LorreNor.CorLib.Uc
{
    sealed class ImagePreviewControlContext : BinaryPreviewControlContext
    {
        public ImagePreviewControlContext(string controlName)
            : base(controlName)
        {
            SupportedExtensions = new List<string> { ".jpg", ".jpeg", ".png", ".gif" };
        }
    }
}
