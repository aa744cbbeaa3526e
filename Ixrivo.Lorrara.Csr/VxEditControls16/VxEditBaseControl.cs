using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.CsrObjects;
using Ixrivo.Lorrara.Csr.CsrValidate;

namespace Ixrivo.Lorrara.Csr.VxEditControls16
{
    public enum ValidateRes { Ok, Warning, Error, Fail }

    /// <summary>
    /// Base of every edit control. A control is bound to a record of the application (Bind): a control
    /// with CSRRecordName takes the first child record of that name of its parent's record (made when
    /// absent), else its parent's record. A field control shows and writes back the field
    /// CSRRecordFieldName of that record; a block binds the controls inside it in turn.
    /// </summary>
    [ToolboxItem(false)]
    public class VxEditBaseControl : UserControl, IValidator
    {
        protected Label lCaption;
        protected Label lPoint;

        private bool shown = true;
        private string captionPoint = "";

        public VxEditBaseControl()
        {
            lPoint = new Label { AutoSize = true, Location = new Point(1, 6), Text = "" };
            lCaption = new Label { AutoSize = false, Location = new Point(20, 6), Size = new Size(200, 18) };
            Controls.Add(lPoint);
            Controls.Add(lCaption);
            // The caption stands right of its number wherever it is placed, keeping its right edge.
            EventHandler besidePoint = (s, e) =>
            {
                int left = lPoint.Right + 2;
                if (lCaption.Parent == lPoint.Parent && lCaption.Left > lPoint.Left && lCaption.Left < left)
                    lCaption.SetBounds(left, lCaption.Top, Math.Max(20, lCaption.Right - left), lCaption.Height);
            };
            lPoint.SizeChanged += besidePoint;
            lCaption.LocationChanged += besidePoint;
            CSRRecordName = "";
            CSRRecordType = "";
            CSRRecordFieldName = "";
            CSRRecordFilterField = "";
            CSRRecordFilterField2 = "";
            CanBeEmpty = true;
            IsVisible = true;
        }

        #region Свойства привязки
        private bool canBeEmpty = true;

        /// <summary>False: the field (or a block's key fields) must be filled in.</summary>
        [DefaultValue(true)]
        public bool CanBeEmpty
        {
            get { return canBeEmpty; }
            set { canBeEmpty = value; OnCanBeEmptyChanged(); }
        }

        protected virtual void OnCanBeEmptyChanged() { }
        public string CSRRecordName { get; set; }
        public string CSRRecordType { get; set; }
        public string CSRRecordFieldName { get; set; }
        public bool CSRRecordFilterByParent { get; set; }
        public bool CSRRecordFilterByParent2 { get; set; }
        public string CSRRecordFilterField { get; set; }
        public string CSRRecordFilterField2 { get; set; }
        public long CSRRecordFilterValue1 { get; set; }
        public object CSRRecordFilterValue2 { get; set; }
        public bool CSRScipGVxod { get; set; }
        public bool CSRSkipValidate { get; set; }

        private bool readOnly;
        public virtual bool CSRReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnReadOnlyChanged(); }
        }

        public string CSRCaption
        {
            get { return lCaption.Text; }
            set { lCaption.Text = value ?? ""; OnResize(null); }
        }

        private bool captionInvisible;
        public bool CSRCaptionInvisible
        {
            get { return captionInvisible; }
            set { captionInvisible = value; lCaption.Visible = !value; lPoint.Visible = !value; }
        }

        /// <summary>Number shown before the caption; a block numbers its visible children from it.</summary>
        public virtual string CSRCaptionPoint
        {
            get { return captionPoint; }
            set { captionPoint = value ?? ""; lPoint.Text = captionPoint; Renumber(); }
        }
        #endregion

        /// <summary>The record this control is bound to, or null before binding.</summary>
        [Browsable(false)] public CsrRecord Record { get; private set; }

        /// <summary>The application the control is bound to, or null before binding.</summary>
        [Browsable(false)] public CSRObjectGVxod GVxod { get; private set; }

        /// <summary>Binds to parent's record (or the child record CSRRecordName) and shows its values.</summary>
        public virtual void Bind(CsrRecord parent, CSRObjectGVxod gvxod)
        {
            GVxod = gvxod;
            Record = parent == null ? null : (CSRRecordName == "" ? parent : parent.GetOrAddRecord(CSRRecordName, CSRRecordType));
            if (Record != null && CSRRecordFilterField != "" && Record.GetValue(CSRRecordFilterField) == "" && CSRRecordFilterValue1 != 0)
                Record.SetValue(CSRRecordFilterField, CSRRecordFilterValue1.ToString());
            LoadValue();
            UpdateControl();
        }

        /// <summary>Shows the bound values again; false when the control is not bound.</summary>
        public virtual bool UpdateControl()
        {
            return Record != null;
        }

        protected virtual void LoadValue() { }

        /// <summary>Writes what is on screen into the bound record.</summary>
        public virtual void SaveValue() { }

        protected virtual void OnReadOnlyChanged() { }

        /// <summary>Sub-controls the binding and the numbering go through.</summary>
        protected virtual IEnumerable<VxEditBaseControl> ChildEditors { get { yield break; } }

        protected virtual void Renumber() { }

        /// <summary>Edit blocks call OnResize(null) to lay themselves out again after a setting changed.</summary>
        protected override void OnResize(EventArgs e)
        {
            if (e != null) base.OnResize(e);
        }

        /// <summary>The VxEdit controls directly below c, looking through plain panels and tab pages.</summary>
        public static IEnumerable<VxEditBaseControl> EditorsIn(Control c)
        {
            foreach (Control x in c.Controls)
            {
                var v = x as VxEditBaseControl;
                if (v != null) yield return v;
                else foreach (var y in EditorsIn(x)) yield return y;
            }
        }

        #region Проверка
        /// <summary>Shown unless hidden here or in an enclosing edit control (the window need not be on screen).</summary>
        public bool IsShown
        {
            get
            {
                for (Control c = this; c != null; c = c.Parent)
                {
                    var v = c as VxEditBaseControl;
                    if (v != null && !v.shown) return false;
                }
                return true;
            }
        }

        protected override void SetVisibleCore(bool value)
        {
            shown = value;
            base.SetVisibleCore(value);
        }

        /// <summary>Not hidden by its own Visible (whatever its parents).</summary>
        public bool IsShownHere { get { return shown; } }

        public bool IsVisible { get; set; }

        public string CSRControlName
        {
            get
            {
                var names = new List<string>();
                for (Control c = this; c != null; c = c.Parent)
                {
                    var v = c as VxEditBaseControl;
                    if (v != null && v.CSRCaption.Trim() != "") names.Insert(0, v.CSRCaption.Replace("\r\n", " ").Trim());
                }
                return string.Join(" / ", names);
            }
        }

        /// <summary>Empty when the field is fine; checked only when shown and not skipped.</summary>
        public string Check(out bool isWarning)
        {
            isWarning = false;
            if (CSRSkipValidate || !IsVisible || !IsShown || Record == null) return "";
            // An optional block (or list record) left wholly empty is not checked; once something in
            // it is filled in, its required fields must be too.
            for (Control c = Parent; c != null; c = c.Parent)
            {
                var v = c as VxEditBaseControl;
                if (v == null || !v.CanBeEmpty) continue;
                CsrRecord r = v is VxEditListTable ? ((VxEditListTable)v).CurrentRecord : v is VxEditRecord ? v.Record : null;
                if (r != null && r.IsEmptyOrDefault()) return "";
            }
            return CheckValue(out isWarning);
        }

        protected virtual string CheckValue(out bool isWarning)
        {
            isWarning = false;
            return "";
        }

        /// <summary>Marks the control as failing (or clears the mark).</summary>
        public void MarkError(bool failed)
        {
            lCaption.ForeColor = failed ? Color.Red : SystemColors.ControlText;
        }
        #endregion
    }

    /// <summary>A one-value field: caption at the left, editor from TextBoxLeft on.</summary>
    [ToolboxItem(false)]
    public abstract class VxEditFieldControl : VxEditBaseControl
    {
        private int textBoxLeft = 250;

        protected VxEditFieldControl()
        {
            Height = 30;
        }

        public int TextBoxLeft
        {
            get { return textBoxLeft; }
            set { textBoxLeft = value; OnResize(null); }
        }

        protected abstract Control Editor { get; }

        /// <summary>The value as the record keeps it.</summary>
        public abstract string Value { get; set; }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (Editor == null) return;
            lCaption.SetBounds(20, 6, Math.Max(40, textBoxLeft - 24), Math.Max(18, Editor.Height - 4));
            Editor.SetBounds(textBoxLeft, 3, Math.Max(60, Width - textBoxLeft - 8), Editor.Height);
            int h = Math.Max(Editor.Height + 6, lCaption.Height + 8);
            if (Height != h) Height = h;
        }

        protected override void LoadValue()
        {
            Value = Record == null ? "" : Record.GetValue(CSRRecordFieldName);
        }

        public override void SaveValue()
        {
            if (Record != null && CSRRecordFieldName != "") Record.SetValue(CSRRecordFieldName, Value);
        }

        protected void ValueChangedOnScreen()
        {
            SaveValue();
        }

        protected override string CheckValue(out bool isWarning)
        {
            isWarning = false;
            if (!CanBeEmpty && Value.Trim() == "") return "не заполнено обязательное поле";
            return "";
        }
    }
}
