/*
 * Contract for printing a list of preview contents in one call.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LorreNor.CorLib.Uc;

namespace LorreNor.GenericPlatform
{
    internal interface IGenericPrintService{

        void Print(IList<PreviewContent> printAttachContents);

    }
}
