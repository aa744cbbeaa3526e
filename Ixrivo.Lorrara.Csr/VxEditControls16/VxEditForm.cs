using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Ixrivo.Lorrara.Csr.CsrObjects;
using Ixrivo.Lorrara.Csr.CsrValidate;

namespace Ixrivo.Lorrara.Csr.VxEditControls16
{
    /// <summary>Главный лист формы: title, form and sheet labels, and the edit controls of the form's own record.</summary>
    public class VxEditMainList : VxEditBaseControl
    {
        public UltraPanel Panel;
        private readonly Label lVxForm = new Label { AutoSize = true, Dock = DockStyle.Right };
        private readonly Label lVxList = new Label { AutoSize = true, Dock = DockStyle.Right };

        public VxEditMainList()
        {
            var head = new Panel { Dock = DockStyle.Top, Height = 64 };
            Controls.Remove(lCaption);
            Controls.Remove(lPoint);
            lCaption.Dock = DockStyle.Fill;
            lCaption.TextAlign = ContentAlignment.MiddleCenter;
            lCaption.Font = new Font(Font.FontFamily, 11f, FontStyle.Bold);
            head.Controls.Add(lCaption);
            head.Controls.Add(lVxList);
            head.Controls.Add(lVxForm);
            Panel = new UltraPanel { Dock = DockStyle.Fill, AutoScroll = true };
            Controls.Add(Panel);
            Controls.Add(head);
            Dock = DockStyle.Fill;
        }

        public string VxForm { get { return lVxForm.Text; } set { lVxForm.Text = value; } }
        public string VxList { get { return lVxList.Text; } set { lVxList.Text = value; } }
        public string VxInfo { get; set; }

        public override void Bind(CsrRecord parent, CSRObjectGVxod gvxod)
        {
            base.Bind(parent, gvxod);
            foreach (var c in EditorsIn(Panel.ClientArea).ToList()) c.Bind(Record, gvxod);
        }

        public override void SaveValue()
        {
            foreach (var c in EditorsIn(Panel.ClientArea)) c.SaveValue();
        }
    }

    /// <summary>Checks of a form: runs every visible validator, lists what failed and marks the controls.</summary>
    public class CsrValidateControl
    {
        private readonly VxEditForm form;

        internal CsrValidateControl(VxEditForm form) { this.form = form; }

        /// <summary>What the last Validate found, "caption path: problem" per line.</summary>
        public List<string> Messages { get; private set; } = new List<string>();

        /// <summary>The first control that failed in the last Validate, or null.</summary>
        public VxEditBaseControl FirstFailed { get; private set; }

        public ValidateRes Validate()
        {
            form.SaveValues();
            Messages = new List<string>();
            FirstFailed = null;
            bool warn = false;
            foreach (var v in form.AllEditors())
            {
                string m = CheckOne(v, ref warn);
                var lt = v as VxEditListTable;
                if (lt != null && lt.IsVisible && lt.IsShown && !lt.CSRSkipValidate)
                    foreach (var s in lt.CheckRecords(e => { bool w = false; string r = CheckOne(e, ref w); if (w) warn = true; return r; }))
                        Messages.Add(lt.CSRControlName + ": " + s);
                if (m != "") { Messages.Add(v.CSRControlName + ": " + m); if (FirstFailed == null) FirstFailed = v; }
            }
            if (FirstFailed != null) form.ShowControl(FirstFailed);
            return Messages.Count > 0 ? ValidateRes.Error : warn ? ValidateRes.Warning : ValidateRes.Ok;
        }

        static string CheckOne(VxEditBaseControl v, ref bool warn)
        {
            bool w;
            string m = v.Check(out w);
            v.MarkError(m != "" && !w);
            if (w && m != "") { warn = true; return ""; }
            return m;
        }
    }

    /// <summary>The form's validators (CsrControls) and the checker that runs them (Control).</summary>
    public class CsrFormControl
    {
        private readonly VxEditForm form;

        internal CsrFormControl(VxEditForm form)
        {
            this.form = form;
            Control = new CsrValidateControl(form);
        }

        public CsrValidateControl Control { get; private set; }

        public IEnumerable<IValidator> CsrControls { get { return form.AllEditors().Cast<IValidator>(); } }
    }

    /// <summary>
    /// Base of every application form: a tab control whose first page is the main sheet
    /// (vxEditMainList). Setting GVxod binds every edit control on every page to the application:
    /// the form's own record is CSRRecordName of the root (or the root itself).
    /// </summary>
    public class VxEditForm : UserControl
    {
        public UltraTabControl tabControl;
        protected VxEditMainList vxEditMainList;
        private CSRObjectGVxod gvxod;

        public VxEditForm()
        {
            CSRRecordName = "";
            tabControl = new UltraTabControl();
            vxEditMainList = new VxEditMainList();
            var page = new UltraTabPageControl();
            var tab = new UltraTab();
            ((System.ComponentModel.ISupportInitialize)tabControl).BeginInit();
            page.Controls.Add(vxEditMainList);
            tabControl.Controls.Add(page);
            tab.TabPage = page;
            tab.Text = "Титульный лист";
            tabControl.Tabs.AddRange(new[] { tab });
            tabControl.Dock = DockStyle.Fill;
            Controls.Add(tabControl);
            ((System.ComponentModel.ISupportInitialize)tabControl).EndInit();
            Control = new CsrFormControl(this);
            Dock = DockStyle.Fill;
        }

        public string CSRRecordName { get; set; }

        public CsrFormControl Control { get; private set; }

        /// <summary>The record the form's own controls are bound to.</summary>
        public CsrRecord Record { get; private set; }

        public CSRObjectGVxod GVxod
        {
            get { return gvxod; }
            set { Bind(value); }
        }

        public void Bind(CSRObjectGVxod obj)
        {
            gvxod = obj;
            Record = obj == null ? null : (CSRRecordName == "" ? obj : obj.GetOrAddRecord(CSRRecordName));
            foreach (var p in Pages())
                foreach (var c in VxEditBaseControl.EditorsIn(p).ToList())
                    c.Bind(Record, obj);
        }

        private IEnumerable<Control> Pages()
        {
            foreach (UltraTab t in tabControl.Tabs)
                if (t.TabPage != null) yield return t.TabPage;
        }

        /// <summary>Every edit control of the form (lists count as one; their records are checked by the list).</summary>
        public IEnumerable<VxEditBaseControl> AllEditors()
        {
            return Pages().SelectMany(p => VxEditListTable.AllEditors(p));
        }

        internal void SaveValues()
        {
            foreach (var p in Pages())
                foreach (var c in VxEditBaseControl.EditorsIn(p)) c.SaveValue();
        }

        /// <summary>Brings the page of c to the front and focuses c.</summary>
        internal void ShowControl(Control c)
        {
            foreach (UltraTab t in tabControl.Tabs)
                if (t.TabPage != null && t.TabPage.Contains(c))
                {
                    try { tabControl.SelectedTab = t; } catch (Exception) { }
                    break;
                }
            c.Focus();
        }

        /// <summary>Writes the screen into the application, then checks it.</summary>
        public ValidateRes SaveAndValidate()
        {
            SaveValues();
            return Control.Control.Validate();
        }
    }
}
