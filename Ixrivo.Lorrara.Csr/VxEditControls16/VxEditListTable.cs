/*
 * Edits a repeating group of child records through a single set of editors. The list box shows a
 * numbered one-line summary per record, and choosing a line rebinds the editors in the lower panel
 * to that record. records mirrors the parent's child records by position. AddRecord and
 * DeleteSelected change both, renumber and refill the list, and the resulting change of selection
 * rebinds the editors. SaveValue writes the editors into the chosen record, and CheckRecords binds
 * each record in turn so every record is checked, then restores a selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Ixrivo.Lorrara.Csr.CsrObjects;

namespace Ixrivo.Lorrara.Csr.VxEditControls16
{
    /// <summary>
    /// Лист со списком: the records named CSRRecordName of the parent record, listed at the top
    /// (listBox, "Добавить"/"Удалить"), and the edit controls in Panel.ClientArea bound to the record
    /// chosen in the list. A required list (CanBeEmpty false) needs at least one record.
    /// </summary>
    public class VxEditListTable : VxEditBaseControl
    {
        protected Panel pCaption;
        /// <summary>Holds the edit controls of the chosen record (in ClientArea); hidden while none is chosen.</summary>
        public UltraPanel Panel;
        protected UltraPanel pBlock;
        protected ListBox listBox;
        protected Button bAddList;
        protected Button bDeleteList;
        protected Label lVxList;
        protected Label lVxForm;
        protected Splitter splitter1;

        private List<CsrRecord> records = new List<CsrRecord>();
        private CsrRecord parentRecord;

        public VxEditListTable()
        {
            pCaption = new Panel { Dock = DockStyle.Top, Height = 130 };
            listBox = new ListBox { Location = new Point(8, 36), Size = new Size(588, 84), IntegralHeight = false };
            bAddList = new Button { Text = "Добавить", Location = new Point(632, 36), Size = new Size(90, 28) };
            bDeleteList = new Button { Text = "Удалить", Location = new Point(632, 73), Size = new Size(90, 28) };
            lVxList = new Label { AutoSize = true, Location = new Point(532, 15) };
            lVxForm = new Label { AutoSize = true, Location = new Point(638, 0) };
            // The base caption and point labels are moved into pCaption at fixed positions.
            Controls.Remove(lCaption);
            Controls.Remove(lPoint);
            lCaption.Location = new Point(24, 12);
            lCaption.AutoSize = true;
            lCaption.Font = new Font(Font, FontStyle.Bold);
            lPoint.Location = new Point(4, 12);
            pCaption.Controls.AddRange(new Control[] { lPoint, lCaption, lVxList, lVxForm, listBox, bAddList, bDeleteList });
            splitter1 = new Splitter { Dock = DockStyle.Top, Height = 3 };
            // pBlock fills the list below its caption; Panel inside it holds the chosen record's
            // controls and is shown only while a record is chosen.
            pBlock = new UltraPanel { Dock = DockStyle.Fill };
            Panel = new UltraPanel { Dock = DockStyle.Fill };
            pBlock.ClientArea.Controls.Add(Panel);
            // Top-docked controls lay out in reverse order of adding. pCaption, added last, takes
            // the top; the splitter sits under it, and pBlock fills the rest.
            Controls.Add(pBlock);
            Controls.Add(splitter1);
            Controls.Add(pCaption);

            listBox.SelectedIndexChanged += (s, e) => ShowSelected();
            bAddList.Click += (s, e) => AddRecord();
            bDeleteList.Click += (s, e) => DeleteSelected();
            // Enables both buttons unless the list is read-only.
            CSRisEnabledButton = true;
        }

        public int CaptionPointStart { get; set; }
        public string CSRAutoIncrementField { get; set; }
        public bool CSRisAutoDock { get; set; }

        private bool enabledButton;
        public bool CSRisEnabledButton
        {
            get { return enabledButton; }
            // A button works only when it is enabled here and the list is not read-only.
            set { enabledButton = value; bAddList.Enabled = value && !CSRReadOnly; bDeleteList.Enabled = value && !CSRReadOnly; }
        }

        /// <summary>Most records the list takes (0: no limit).</summary>
        public int MaxListCount { get; set; }

        public string VxForm { get { return lVxForm.Text; } set { lVxForm.Text = value; } }
        public string VxList { get { return lVxList.Text; } set { lVxList.Text = value; } }
        public string VxInfo { get; set; }

        /// <summary>Records of the list, in order.</summary>
        public IList<CsrRecord> Records { get { return records.AsReadOnly(); } }

        public int SelectedIndex
        {
            get { return listBox.SelectedIndex; }
            set { listBox.SelectedIndex = value; }
        }

        /// <summary>The record the panel's controls are bound to, or null.</summary>
        public CsrRecord CurrentRecord { get; private set; }

        private IEnumerable<VxEditBaseControl> PanelEditors { get { return EditorsIn(pBlock.ClientArea); } }

        public override void Bind(CsrRecord parent, CSRObjectGVxod gvxod)
        {
            parentRecord = parent;
            // With no parent, the list is empty, and the editors end up bound to null.
            records = parent == null ? new List<CsrRecord>() : parent.GetRecords(CSRRecordName);
            // An empty list starts with one record so the page can be filled in straight away.
            if (parent != null && records.Count == 0)
            {
                records.Add(parent.AddRecord(CSRRecordName, CSRRecordType));
                Number();
            }
            // The list control itself binds to no record; its editors get the chosen record in
            // ShowSelected.
            base.Bind(null, gvxod);
            FillList();
            // ShowSelected is also called directly, so the editors are rebound, and the panel
            // hidden, even when the selection stays -1.
            listBox.SelectedIndex = records.Count > 0 ? 0 : -1;
            ShowSelected();
        }

        private void Number()
        {
            if (string.IsNullOrEmpty(CSRAutoIncrementField)) return;
            for (int i = 0; i < records.Count; i++)
                records[i].SetValue(CSRAutoIncrementField, (i + 1).ToString());
        }

        private void FillList()
        {
            listBox.Items.Clear();
            for (int i = 0; i < records.Count; i++)
                listBox.Items.Add((i + 1) + ". " + Describe(records[i]));
        }

        static string Describe(CsrRecord r)
        {
            var all = new List<string>();
            Collect(r, all);
            // Takes the first four non-empty trimmed values, depth first through child records,
            // skipping Num. Values A, B, C, D, E give "A B C D"; a record with none shows as not
            // filled.
            return all.Count == 0 ? "(не заполнено)" : string.Join(" ", all.Take(4));
        }

        static void Collect(CsrRecord r, List<string> into)
        {
            foreach (var f in r.Fields) if (f.Key != "Num" && f.Value.Trim() != "") into.Add(f.Value.Trim());
            foreach (var c in r.Children) Collect(c, into);
        }

        private void ShowSelected()
        {
            int i = listBox.SelectedIndex;
            // With no selection, the panel is hidden and the editors are bound to null.
            Panel.Visible = i >= 0;
            CurrentRecord = i >= 0 ? records[i] : null;
            foreach (var c in PanelEditors.ToList())
                c.Bind(i >= 0 ? records[i] : null, GVxod);
        }

        public void AddRecord()
        {
            // && binds tighter than ||, so nothing happens when the list is unbound, or when
            // MaxListCount is set and reached, e.g. 3 records with MaxListCount 3.
            if (parentRecord == null || MaxListCount > 0 && records.Count >= MaxListCount) return;
            // Writes the screen into the current record before the new selection rebinds the
            // editors.
            SaveValue();
            records.Add(parentRecord.AddRecord(CSRRecordName, CSRRecordType));
            Number();
            FillList();
            // Selecting the new last line raises SelectedIndexChanged, which shows the new record.
            listBox.SelectedIndex = records.Count - 1;
        }

        public void DeleteSelected()
        {
            int i = listBox.SelectedIndex;
            if (i < 0) return;
            // Edits on screen are not saved first; they belong to the record being removed.
            parentRecord.RemoveRecord(records[i]);
            records.RemoveAt(i);
            Number();
            FillList();
            // The selection stays at the same position or moves to the new last line: deleting
            // index 2 of 3 selects 1. With no records left it becomes -1, which the cleared list
            // box already had. No change event fires, so ShowSelected runs directly.
            listBox.SelectedIndex = Math.Min(i, records.Count - 1);
            if (records.Count == 0) ShowSelected();
        }

        public override void SaveValue()
        {
            foreach (var c in PanelEditors) c.SaveValue();
            int i = listBox.SelectedIndex;
            // Refreshes the chosen line's summary with the values just saved.
            if (i >= 0 && i < records.Count) listBox.Items[i] = (i + 1) + ". " + Describe(records[i]);
        }

        protected override void OnReadOnlyChanged()
        {
            // Re-applies the button state so a read-only change reaches Add and Delete.
            CSRisEnabledButton = enabledButton;
            foreach (var c in PanelEditors) c.CSRReadOnly = CSRReadOnly;
        }

        protected override string CheckValue(out bool isWarning)
        {
            isWarning = false;
            // All is true on an empty list. So a required list with no records fails too, as does
            // one whose records are all empty or default.
            if (!CanBeEmpty && records.All(r => r.IsEmptyOrDefault())) return "список не заполнен";
            return "";
        }

        /// <summary>Checks every record of the list (not only the one on screen); shows the first failing one.</summary>
        public IEnumerable<string> CheckRecords(Func<VxEditBaseControl, string> checkEditor)
        {
            int keep = listBox.SelectedIndex;
            var result = new List<string>();
            for (int i = 0; i < records.Count; i++)
            {
                CurrentRecord = records[i];
                // The panel's editors are bound to each record in turn, so the checks see that
                // record's values; the panel is left bound to the last one.
                foreach (var c in PanelEditors.ToList()) c.Bind(records[i], GVxod);
                foreach (var v in AllEditors(pBlock.ClientArea))
                {
                    string m = checkEditor(v);
                    if (m != "")
                    {
                        result.Add("запись " + (i + 1) + ": " + m);
                        // keep changes only while it still equals the selection. It ends at the
                        // first failing record, or stays at the selection if no record failed.
                        if (keep == listBox.SelectedIndex) keep = i;
                    }
                }
            }
            // Resetting to -1 first forces a change event, so ShowSelected rebinds the editors
            // even when the target equals the previous selection.
            listBox.SelectedIndex = -1;
            listBox.SelectedIndex = Math.Min(keep, records.Count - 1);
            if (records.Count == 0) ShowSelected();
            return result;
        }

        /// <summary>Every edit control inside c, blocks and lists included, at any depth.</summary>
        public static IEnumerable<VxEditBaseControl> AllEditors(Control c)
        {
            foreach (var v in EditorsIn(c))
            {
                yield return v;
                // Lists are yielded but not entered; their records are checked through
                // CheckRecords.
                if (!(v is VxEditListTable))
                    foreach (var w in AllEditors(v)) yield return w;
            }
        }
    }
}
