/*
 * Binary preview context for TIFF images under both the .tiff and .tif extensions, matched
 * ignoring case.
 */
using System.Collections.Generic;

namespace LorreNor.CorLib.Uc
{
    sealed class TiffImagePreviewControlContext : BinaryPreviewControlContext
    {
        public TiffImagePreviewControlContext(string controlName)
            : base(controlName)
        {
            SupportedExtensions = new List<string> { ".tiff", ".tif" };
        }
    }
}
