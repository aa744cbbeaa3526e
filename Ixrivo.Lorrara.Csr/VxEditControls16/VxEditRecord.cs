/*
 * Bind passes the block's own Record down to its child editors, and SaveValue and the read-only
 * flag go down to them the same way. Whenever a resize or layout runs, the block works out its own
 * height again from its shown top-docked children, or from the header alone when it is folded.
 * VxEditRecordTable binds like a plain block and then writes "1" into an empty auto-increment
 * field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.CsrObjects;

namespace Ixrivo.Lorrara.Csr.VxEditControls16
{
    /// <summary>
    /// Блок: a captioned group of edit controls docked to its top, bound to one record. Its height
    /// follows its visible children; a collapsible block folds to its caption line.
    /// </summary>
    public class VxEditRecord : VxEditBaseControl
    {
        protected CheckBox checkBox1;
        private const int HeaderHeight = 26;
        private bool colapsable, colapsed, boldChild;

        public VxEditRecord()
        {
            checkBox1 = new CheckBox { Location = new Point(4, 5), Size = new Size(15, 15), Checked = true, Visible = false };
            // Unchecking the box folds the block. The Colapsed setter writes Checked back, which
            // raises no second event when the value is unchanged.
            checkBox1.CheckedChanged += (s, e) => Colapsed = !checkBox1.Checked;
            Controls.Add(checkBox1);
            lCaption.Location = new Point(22, 5);
            lCaption.AutoSize = true;
            lCaption.Font = new Font(Font, FontStyle.Bold);
            // The top padding keeps the caption line clear of the docked children, and FitHeight
            // counts Padding.Top and Padding.Bottom in the expanded height.
            Padding = new Padding(16, HeaderHeight, 0, 2);
            CSRCaptionPointStart = 0;
        }

        public bool BoldChild
        {
            get { return boldChild; }
            set { boldChild = value; }
        }

        public bool Colapsable
        {
            get { return colapsable; }
            set { colapsable = value; checkBox1.Visible = value; }
        }

        public bool Colapsed
        {
            get { return colapsed; }
            set
            {
                // A block that is not collapsible never folds: setting true on it leaves colapsed
                // false and the box checked.
                colapsed = value && colapsable;
                checkBox1.Checked = !colapsed;
                OnResize(null);
            }
        }

        /// <summary>Field numbered 1, 2 ... over the records of a repeated block.</summary>
        public string CSRAutoIncrementField { get; set; }

        /// <summary>This block takes no number of its own; its children continue the parent's numbering.</summary>
        public bool CSRCaptionPointSkip { get; set; }

        public int CSRCaptionPointStart { get; set; }

        protected override IEnumerable<VxEditBaseControl> ChildEditors { get { return EditorsIn(this); } }

        public override void Bind(CsrRecord parent, CSRObjectGVxod gvxod)
        {
            base.Bind(parent, gvxod);
            // Children bind to this block's Record, not to the parent record passed in.
            foreach (var c in ChildEditors.ToList())
                c.Bind(Record, gvxod);
            OnResize(null);
        }

        public override void SaveValue()
        {
            foreach (var c in ChildEditors) c.SaveValue();
        }

        protected override void OnReadOnlyChanged()
        {
            foreach (var c in ChildEditors) c.CSRReadOnly = CSRReadOnly;
        }

        protected override void Renumber()
        {
            // Hidden or captionless children are skipped and take no number. Example: with point
            // "2", start 0 and three shown captioned children, they get "2.1", "2.2" and "2.3";
            // with an empty point they get "1", "2" and "3".
            int n = CSRCaptionPointStart;
            string prefix = CSRCaptionPoint == "" ? "" : CSRCaptionPoint + ".";
            foreach (var c in ChildEditors.Reverse())
            {
                if (!c.IsShownHere || c.CSRCaption.Trim() == "") continue;
                n++;
                c.CSRCaptionPoint = prefix + n;
            }
        }

        /// <summary>Lays the block out again: its height is the caption line plus its visible children.</summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            FitHeight();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            FitHeight();
        }

        private void FitHeight()
        {
            // Returns while checkBox1 is not yet created, and leaves Fill-docked blocks at the
            // size their container gives them.
            if (checkBox1 == null || Dock == DockStyle.Fill) return;
            int h = HeaderHeight;
            if (!colapsed)
            {
                // Example: padding 26 + 2 with two shown children of height 24 gives 76; a folded
                // block gets 26.
                h = Padding.Top + Padding.Bottom;
                foreach (Control c in Controls)
                {
                    if (c == lCaption || c == lPoint || c == checkBox1 || c.Dock != DockStyle.Top) continue;
                    var v = c as VxEditBaseControl;
                    if (v != null ? v.IsShownHere : true) h += c.Height;
                }
            }
            // Height is set only when it differs, so an unchanged height sets nothing.
            if (Height != h) Height = h;
        }
    }

    /// <summary>A block repeated per record of its list (each numbered by CSRAutoIncrementField); shows the first.</summary>
    public class VxEditRecordTable : VxEditRecord
    {
        public override void Bind(CsrRecord parent, CSRObjectGVxod gvxod)
        {
            base.Bind(parent, gvxod);
            // Runs after the children are bound, and writes "1" only into an empty field, so a
            // number already stored stays.
            if (Record != null && !string.IsNullOrEmpty(CSRAutoIncrementField) && Record.GetValue(CSRAutoIncrementField) == "")
                Record.SetValue(CSRAutoIncrementField, "1");
        }
    }
}
