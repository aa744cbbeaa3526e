using System.Windows.Forms;

namespace LorreNor.ThesAccess.Controls.Designtime
{
    /// <summary>
    /// Summary description for DialogAppereaceDlg.
    /// </summary>
    internal class DialogAppereaceDlg : Form
    {
        /// <summary>
        /// Form with no controls or behaviour of its own.
        /// </summary>
        public DialogAppereaceDlg()
        {
        }
    }//end of class DialogAppereaceDlg
}//end of namespace LorreNor.ThesAccess.Controls.Designtime
