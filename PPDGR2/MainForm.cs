/*
 * Main window that keeps one current edit form, the application object it shows and that
 * application's file name, and routes each toolbar button to New, Open, Save, XML import and
 * export, Print or Settings. Every button is built by Command, which catches any exception from
 * its action and shows the message, so a failed action leaves the window running. Actions that
 * replace the form or the application end in ShowForm, which docks the form in the host panel,
 * binds it to mainCSRObject and refreshes the status line. Paths that end without a form only
 * refresh the status line. The static FIAS processor is created from the FIAS_URL setting at
 * construction and created again when the settings dialog is accepted.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.CsrObjects;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using Ixrivo.Lorrara.Rmo.VxEditForms.FormList;
using CommonTaxServices.Classifiers.FIAS;

namespace PPDGR2
{
    /// <summary>
    /// Main window of PPDGR2: holds the application being prepared (mainCSRObject), its form and its
    /// file, and offers New (by form code), Open and Save (.dg2), Import XML, Export XML, Print and
    /// Settings through formAction.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>Form codes New offers, written as createForm expects them.</summary>
        public static readonly string[] FormCodes =
        {
            "P11001", "P12016", "P12003", "P13014", "P15016", "P16002", "P17001", "P18002", "Р18003", "Р18004",
            "Р19001", "Р19002", "P21001", "P24001", "P24002", "P26001", "P26002", "Р34001", "Р34002", "Р38001",
        };

        /// <summary>
        /// Passed by ref to the formAction calls, which may replace it; null means no form is open,
        /// and Save, Export XML and Print then refuse to run.
        /// </summary>
        public VxEditForm form;
        public CSRObjectGVxod mainCSRObject;
        /// <summary>
        /// An empty string means the application has no file; the status line then shows no name.
        /// </summary>
        public string EditFileName = "";
        private readonly Panel host = new Panel { Dock = DockStyle.Fill };
        /// <summary>
        /// DropDownList style keeps codes.Text to one of FormCodes, which is the code New passes to
        /// createForm.
        /// </summary>
        private readonly ToolStripComboBox codes = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
        private readonly ToolStripStatusLabel status = new ToolStripStatusLabel();

        public static string Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public MainForm()
        {
            Text = "ППДГР " + Version;
            ClientSize = new Size(1200, 860);
            // Selecting the first code up front means "Создать" always has a code to pass.
            codes.Items.AddRange(FormCodes);
            codes.SelectedIndex = 0;
            var tools = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            tools.Items.Add(new ToolStripLabel("Форма:"));
            tools.Items.Add(codes);
            tools.Items.Add(Command("Создать", (s, e) => NewForm(codes.Text)));
            tools.Items.Add(new ToolStripSeparator());
            tools.Items.Add(Command("Открыть", (s, e) => OpenForm()));
            tools.Items.Add(Command("Сохранить", (s, e) => SaveForm()));
            tools.Items.Add(new ToolStripSeparator());
            tools.Items.Add(Command("Загрузить XML", (s, e) => ImportXml()));
            tools.Items.Add(Command("Выгрузить XML", (s, e) => ExportXml()));
            tools.Items.Add(Command("Печать", (s, e) => Print()));
            tools.Items.Add(new ToolStripSeparator());
            tools.Items.Add(Command("Настройки", (s, e) => EditSettings()));
            var bar = new StatusStrip();
            bar.Items.Add(status);
            // The host is added before both strips because WinForms docks the most recently added
            // control first, so the strips take their edges and the Fill panel gets the space left
            // over.
            Controls.Add(host);
            Controls.Add(tools);
            Controls.Add(bar);
            VxEditFIASRmo.FiasProcessor = new SPASFiasProcessor(Properties.Settings.Default.FIAS_URL, null);
            ShowStatus();
        }

        static ToolStripButton Command(string text, EventHandler click)
        {
            var b = new ToolStripButton(text) { DisplayStyle = ToolStripItemDisplayStyle.Text };
            b.Click += (s, e) =>
            {
                // The exception is also written to standard error.
                try { click(s, e); }
                catch (Exception ex) { Console.Error.WriteLine(ex); MessageBox.Show(ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            };
            return b;
        }

        private void ShowStatus()
        {
            // Example: with no application and no file the status text is empty; otherwise the
            // form name comes from the kind stored in IdVidReg.
            status.Text = (mainCSRObject != null ? formAction.WhatForm(mainCSRObject.IdVidReg.Value) + "  " : "") + (EditFileName != "" ? EditFileName : "");
        }

        /// <summary>Puts the current form into the window, bound to the current application.</summary>
        private void ShowForm()
        {
            if (form == null) return;
            form.Dock = DockStyle.Fill;
            // The Parent check stops the same form from being added to the panel a second time
            // when ShowForm runs again after Open or Import reuses it.
            if (form.Parent != host) host.Controls.Add(form);
            form.Bind(mainCSRObject);
            ShowStatus();
        }

        /// <summary>A new, empty application of the form with this code.</summary>
        public bool NewForm(string code)
        {
            // createForm may set form through ref; a result of 0 means the code gave no form, and
            // the method returns false with the application and file name untouched.
            int kind = formAction.createForm(ref form, code);
            if (kind == 0) return false;
            mainCSRObject = new CSRObjectGVxod();
            // The new application is flagged PrzPPDGR, given the kind that createForm returned and
            // stamped with the current local time.
            mainCSRObject.PrzPPDGR = true;
            mainCSRObject.IdVidReg.Value = kind;
            mainCSRObject.DtVx.Value = DateTime.Now;
            EditFileName = "";
            ShowForm();
            return true;
        }

        public void OpenForm()
        {
            // Snapshot of the shown application and file, so an exception from loadForm can
            // restore them before it is rethrown to Command's message box.
            CSRObjectGVxod shown = mainCSRObject;
            string shownFile = EditFileName;
            bool opened;
            // A file that is not XML stops the reader: the application on screen stays the window's.
            try { opened = formAction.loadForm(ref form, ref mainCSRObject, ref EditFileName, false); }
            catch { mainCSRObject = shown; EditFileName = shownFile; throw; }
            if (opened) ShowForm();
            else
            {
                // A failed open has disposed the form: no form is open then, as before the first "Создать".
                if (form == null || form.IsDisposed) { form = null; mainCSRObject = null; }
                ShowStatus();
            }
        }

        public void SaveForm()
        {
            if (form == null) { MessageBox.Show("Нет открытой формы"); return; }
            // saveForm may change EditFileName through ref, so the status line is refreshed
            // afterwards.
            formAction.saveForm(ref form, ref mainCSRObject, ref EditFileName);
            ShowStatus();
        }

        public void ImportXml()
        {
            using (var d = new OpenFileDialog { Filter = "Файл выгрузки (*.xml)|*.xml", RestoreDirectory = true })
            {
                // The saved export folder is used as the starting folder only when it is not
                // blank.
                if (Properties.Settings.Default.Out_path.Trim() != "") d.InitialDirectory = Properties.Settings.Default.Out_path;
                if (d.ShowDialog(this) != DialogResult.OK) return;
                ImportXml(d.FileName);
            }
        }

        public void ImportXml(string file)
        {
            formAction.testReadFormFromXML(ref form, ref mainCSRObject, file, Properties.Settings.Default.FIAS_URL, false);
            // An imported application is not tied to any file, so whatever file was open before is
            // dropped from the window.
            EditFileName = "";
            // A null form after the read means the XML was not recognised as any form.
            if (form != null) ShowForm();
            else { MessageBox.Show("Форма не распознана!"); ShowStatus(); }
        }

        public void ExportXml()
        {
            if (form == null) { MessageBox.Show("Нет открытой формы"); return; }
            formAction.uploadForm(form, mainCSRObject, "ППДГР_" + Version);
        }

        public void Print()
        {
            if (form == null) { MessageBox.Show("Нет открытой формы"); return; }
            // The window handle goes to printForm as an int.
            formAction.printForm(form, mainCSRObject, Version, Handle.ToInt32());
        }

        public void EditSettings()
        {
            using (var f = new FrmSettings())
                if (f.ShowDialog(this) == DialogResult.OK)
                    VxEditFIASRmo.FiasProcessor = new SPASFiasProcessor(Properties.Settings.Default.FIAS_URL, null);
        }
    }
}
