/*
 * Binary preview context for .doc, .docx, .txt and .rtf files, matched by extension in the
 * inherited rank check.
 */
using System.Collections.Generic;

namespace LorreNor.CorLib.Uc
{
    sealed class MsWordPreviewControlContext : BinaryPreviewControlContext
    {
        public MsWordPreviewControlContext(string controlName)
            : base(controlName)
        {
            SupportedExtensions = new List<string> { ".doc", ".docx", ".txt", ".rtf" };
        }
    }
}
