/*
 * Binary preview context for .mdc files, matched by extension, ignoring case, in the inherited
 * rank check.
 */
using System.Collections.Generic;

namespace LorreNor.CorLib.Uc
{
    sealed class StiReportPreviewControlContext : BinaryPreviewControlContext
    {
        public StiReportPreviewControlContext(string controlName)
            : base(controlName)
        {
            SupportedExtensions = new List<string> { ".mdc" };
        }
    }
}
