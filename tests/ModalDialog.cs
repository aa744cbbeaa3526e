using System;
using System.Linq;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Accepts each modal dialog the program shows while the test waits in it, as a user pressing Enter would: its accept
    /// button, or else the button that has the focus (a file dialog takes the file it offers). The timer runs in the
    /// dialog's own message loop; disposing stops it.
    /// </summary>
    internal sealed class ModalDialog : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };

        private ModalDialog()
        {
            timer.Tick += (s, e) =>
            {
                foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    (dialog.AcceptButton ?? dialog.ActiveControl as IButtonControl)?.PerformClick();
            };
            timer.Start();
        }

        public static ModalDialog Accept() => new ModalDialog();

        public void Dispose() => timer.Dispose();
    }
}
