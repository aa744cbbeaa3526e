/*
 * Binary preview context that ranks .xps files at SuccessRank through the inherited extension
 * check.
 */
using System.Collections.Generic;

namespace LorreNor.CorLib.Uc
{
    sealed class XpsPreviewControlContext : BinaryPreviewControlContext
    {
        public XpsPreviewControlContext(string controlName)
            : base(controlName)
        {
            SupportedExtensions = new List<string> { ".xps" };
        }
    }
}
