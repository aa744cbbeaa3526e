using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.ComponentModel.Design;
using LorreNor.ThesAccess.Library;
using LorreNor.ThesAccess.Library.Configuration;



namespace LorreNor.ThesAccess.Controls.Designtime
{
    /// <summary>
    /// Summary description for DlgPropsEditor.
    /// </summary>
    internal class DlgPropsEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Type editor with no overridden behaviour, so the base editing behaviour applies.
        /// </summary>
        public DlgPropsEditor()
        {
        }
    }
}//end of namespace LorreNor.ThesAccess.Controls.Designtime
