using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PdfiumViewer;

namespace PPDGR2
{
    /// <summary>
    /// Shows the PDF of a registration document the online service returned and asks whether to use it:
    /// "Использовать документ" saves it under the given name and answers 1, "Отмена" answers 0.
    /// </summary>
    public class frmPDFViewer : Form
    {
        private readonly Label info = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private Stream pdf;
        private string saveName;

        public frmPDFViewer()
        {
            Text = "Просмотр документа PDF";
            ClientSize = new Size(520, 220);
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Отмена", AutoSize = true, DialogResult = DialogResult.Cancel };
            var use = new Button { Text = "Использовать документ", AutoSize = true };
            use.Click += (s, e) =>
            {
                try
                {
                    SaveTo(saveName);
                    DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Документ не сохранен: " + ex.Message);
                }
            };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(use);
            Controls.Add(info);
            Controls.Add(buttons);
        }

        /// <summary>Writes the PDF to fileName.</summary>
        public void SaveTo(string fileName)
        {
            pdf.Position = 0;
            using (var f = new FileStream(fileName, FileMode.Create))
                pdf.CopyTo(f);
        }

        /// <summary>Describes the document, or says why it cannot be shown.</summary>
        public string Describe(Stream pdfStream, string fileName)
        {
            pdf = pdfStream;
            saveName = fileName;
            try
            {
                using (var d = PdfDocument.Load(pdfStream))
                    return "Документ PDF " + d.Version + ", страниц: " + d.PageCount + Environment.NewLine + "Будет сохранен: " + fileName;
            }
            catch (Exception ex)
            {
                return "Документ не открыт: " + ex.Message;
            }
        }

        /// <summary>Shows the document; 1 when the user takes it (it is then saved to saveFileName), else 0.</summary>
        public int Start(Stream pdfStream, string saveFileName)
        {
            info.Text = Describe(pdfStream, saveFileName);
            return ShowDialog() == DialogResult.OK ? 1 : 0;
        }
    }
}
