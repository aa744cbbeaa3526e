/*
 * Builds a settings dialog entirely in code. AddRow stacks its rows 32 pixels apart, and the
 * constructor loads the stored values into the controls. "Сохранить" calls TryApply, which checks
 * the folders, creates missing ones and writes the settings. The dialog closes with OK only when
 * that call succeeds; otherwise it shows the message and stays open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PPDGR2
{
    /// <summary>
    /// Настройки ППДГР: the three working folders, the online PDF switch, the certificate thumbprint,
    /// the signer kind and the FIAS service address. "Сохранить" refuses an empty folder with the
    /// program's message and otherwise saves the settings.
    /// </summary>
    public class FrmSettings : Form
    {
        private readonly TextBox tSpr = new TextBox();
        private readonly TextBox tOut = new TextBox();
        private readonly TextBox tDoc = new TextBox();
        private readonly CheckBox cPdf = new CheckBox { Text = "Печать формы Р13014 через on-line сервис (PDF)", AutoSize = true };
        private readonly TextBox tSha1 = new TextBox();
        private readonly ComboBox cSigner = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown };
        private readonly TextBox tFias = new TextBox();

        public FrmSettings()
        {
            Text = "Настройки ППДГР";
            ClientSize = new Size(620, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // The DropDown style allows free text besides these three items, and whatever is typed
            // is saved after trimming.
            cSigner.Items.AddRange(new object[] { "Заявитель", "Нотариус", "Представитель" });
            // A running top coordinate that every AddRow call advances by 32.
            int y = 12;
            AddRow("Каталог справочников:", tSpr, ref y, true);
            AddRow("Каталог выгружаемых файлов:", tOut, ref y, true);
            AddRow("Каталог файлов заявлений:", tDoc, ref y, true);
            // The checkbox is placed by hand, so y is advanced here the same way AddRow does it.
            cPdf.Location = new Point(12, y); Controls.Add(cPdf); y += 32;
            AddRow("Отпечаток сертификата (SHA1):", tSha1, ref y, false);
            AddRow("Подписант:", cSigner, ref y, false);
            AddRow("Адрес сервиса ФИАС:", tFias, ref y, false);
            // Buttons sit 6 pixels below the last row, using the final y.
            var ok = new Button { Text = "Сохранить", Location = new Point(400, y + 6), Size = new Size(100, 28) };
            var cancel = new Button { Text = "Отмена", Location = new Point(508, y + 6), Size = new Size(100, 28), DialogResult = DialogResult.Cancel };
            // This button has no DialogResult, so a click does not close the form by itself; only
            // a successful TryApply sets OK and closes it.
            ok.Click += (s, e) =>
            {
                string message;
                if (TryApply(out message)) { DialogResult = DialogResult.OK; Close(); }
                else MessageBox.Show(message);
            };
            Controls.Add(ok);
            Controls.Add(cancel);
            // Makes Esc trigger Отмена, which closes the form with DialogResult.Cancel.
            CancelButton = cancel;
            // Runs last, so every control already exists when its value is filled in.
            ReadSettings();
        }

        private void AddRow(string caption, Control box, ref int y, bool folder)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, y + 3), Size = new Size(200, 20) });
            box.Location = new Point(215, y);
            // Folder rows are narrower to make room for the browse button: 215+355 gives 570, and
            // the button at 576, 32 wide, ends at 608, the same right edge as a 215+393 field.
            box.Size = new Size(folder ? 355 : 393, 22);
            Controls.Add(box);
            if (folder)
            {
                var b = new Button { Text = "...", Location = new Point(576, y - 1), Size = new Size(32, 24) };
                b.Click += (s, e) =>
                {
                    // The browser opens at the folder currently typed; cancelling leaves the text
                    // unchanged.
                    using (var d = new FolderBrowserDialog { SelectedPath = box.Text })
                        if (d.ShowDialog(this) == DialogResult.OK) box.Text = d.SelectedPath;
                };
                Controls.Add(b);
            }
            y += 32;
        }

        /// <summary>Shows the saved settings.</summary>
        public void ReadSettings()
        {
            // The values come from the application settings object that TryApply also writes.
            var s = Properties.Settings.Default;
            tSpr.Text = s.Spr_path;
            tOut.Text = s.Out_path;
            tDoc.Text = s.Doc_path;
            cPdf.Checked = s.PDF;
            tSha1.Text = s.Sha1;
            cSigner.Text = s.Signer_Type;
            tFias.Text = s.FIAS_URL;
        }

        /// <summary>The values on screen (for the program's own checks and tests).</summary>
        public void SetValues(string spr, string output, string doc, bool pdf, string sha1, string signer, string fias)
        {
            tSpr.Text = spr; tOut.Text = output; tDoc.Text = doc; cPdf.Checked = pdf;
            tSha1.Text = sha1; cSigner.Text = signer; tFias.Text = fias;
        }

        /// <summary>
        /// Saves what is on screen. An empty folder is refused with the message the program gives when
        /// the folders are not set up; a folder that does not exist is created.
        /// </summary>
        public bool TryApply(out string message)
        {
            message = "";
            // Whitespace-only paths count as empty because of Trim.
            if (tSpr.Text.Trim() == "" || tOut.Text.Trim() == "" || tDoc.Text.Trim() == "")
            {
                message = "Прежде чем приступить к работе, необходимо настроить пути к рабочим каталогам";
                return false;
            }
            try
            {
                // Only the output and application folders are created; the reference folder is
                // saved as typed even when it does not exist.
                foreach (var p in new[] { tOut.Text.Trim(), tDoc.Text.Trim() })
                    if (!Directory.Exists(p)) Directory.CreateDirectory(p);
            }
            catch (Exception ex)
            {
                // On failure nothing is saved, even when one of the folders was already created.
                message = "Не удалось создать каталог: " + ex.Message;
                return false;
            }
            // Every text value is trimmed before it is stored.
            var s = Properties.Settings.Default;
            s.Spr_path = tSpr.Text.Trim();
            s.Out_path = tOut.Text.Trim();
            s.Doc_path = tDoc.Text.Trim();
            s.PDF = cPdf.Checked;
            s.Sha1 = tSha1.Text.Trim();
            s.Signer_Type = cSigner.Text.Trim();
            s.FIAS_URL = tFias.Text.Trim();
            // Persists the values; until this point the changes exist only on screen.
            s.Save();
            return true;
        }
    }
}
