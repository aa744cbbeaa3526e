/*
 * Binary preview context that ranks .pdf files at SuccessRank through the inherited extension
 * check.
 */
using System.Collections.Generic;

namespace LorreNor.CorLib.Uc
{
    sealed class PdfPreviewControlContext : BinaryPreviewControlContext
    {
        public PdfPreviewControlContext(string controlName)
            : base(controlName)
        {
            SupportedExtensions = new List<string> { ".pdf" };
        }
    }
}
