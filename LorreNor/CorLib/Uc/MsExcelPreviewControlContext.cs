/*
 * Binary preview context for .xls and .xlsx files, matched by extension, ignoring case, in the
 * inherited rank check.
 */
using System.Collections.Generic;

namespace LorreNor.CorLib.Uc
{
    sealed class MsExcelPreviewControlContext : BinaryPreviewControlContext
    {
        public MsExcelPreviewControlContext(string controlName)
            : base(controlName)
        {
            SupportedExtensions = new List<string> { ".xls", ".xlsx" };
        }
    }
}
