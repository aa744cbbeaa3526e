using System;
using System.Windows.Forms;

namespace PPDGR2
{
    static class Program
    {
        /// <summary>Starts PPDGR2: the main window with the application being prepared.</summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
