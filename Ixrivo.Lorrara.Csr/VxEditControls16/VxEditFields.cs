/*
 * Single field editors: plain and multi-line text, masked text and a radio-button choice. Each
 * keeps its value in one inner editor and reports every on-screen edit through
 * ValueChangedOnScreen. Each maps its value to and from a string, with null becoming empty, and
 * follows CSRReadOnly. VxMaskBox filters keystrokes by a mask, while MatchesMask checks the
 * finished text. VxEditCase rebuilds its radio buttons whenever its VxCaseItems grow, and
 * translates between the checked button and the chosen item's DataValue as text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.Win;

namespace Ixrivo.Lorrara.Csr.VxEditControls16
{
    /// <summary>Строка: one line of text.</summary>
    public class VxEditString : VxEditFieldControl
    {
        protected TextBox textBox = new TextBox();

        public VxEditString()
        {
            // Every text change, whether typed or set through Value, is reported as a change on
            // screen.
            textBox.TextChanged += (s, e) => ValueChangedOnScreen();
            Controls.Add(textBox);
            OnResize(null);
        }

        protected override Control Editor { get { return textBox; } }

        public CharacterCasing CharacterCasing
        {
            get { return textBox.CharacterCasing; }
            set { textBox.CharacterCasing = value; }
        }

        /// <summary>Longest text the field takes (0: no limit).</summary>
        public short MaxLen
        {
            // 32767 is TextBox's default MaxLength and stands for no limit in both directions.
            // MaxLen = 0 or -5 stores 32767 and reads back as 0; MaxLen = 20 stores and reads 20.
            get { return (short)(textBox.MaxLength == 32767 ? 0 : textBox.MaxLength); }
            set { textBox.MaxLength = value <= 0 ? 32767 : value; }
        }

        public override string Value
        {
            get { return textBox.Text; }
            set { textBox.Text = value ?? ""; }
        }

        protected override void OnReadOnlyChanged() { textBox.ReadOnly = CSRReadOnly; }
    }

    /// <summary>Текст: several lines of text.</summary>
    public class VxEditText : VxEditString
    {
        public VxEditText()
        {
            textBox.Multiline = true;
            textBox.ScrollBars = ScrollBars.Vertical;
            textBox.Height = 60;
            OnResize(null);
        }

        public int MaxLength
        {
            // Unlike MaxLen, there is no mapping here: the TextBox value is read and written as it
            // is.
            get { return textBox.MaxLength; }
            set { textBox.MaxLength = value; }
        }
    }

    /// <summary>Text box with an input mask: "n" is a digit, any other character is a literal.</summary>
    public class VxMaskBox : TextBox
    {
        private string inputMask = "";

        public string InputMask
        {
            get { return inputMask; }
            // MaxLength follows the mask's length, so "nn.nn.nnnn" allows at most 10 characters;
            // an empty mask lifts the limit.
            set { inputMask = value ?? ""; MaxLength = inputMask.Length == 0 ? 32767 : inputMask.Length; }
        }

        /// <summary>
        /// Literals pass at any position and in any number, so for "nn.nn.nnnn" a dot can be typed
        /// anywhere. The layout is checked only later, by MatchesMask.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Only digits and the mask's literals (and editing keys) go in.
            if (inputMask != "" && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && inputMask.Replace("n", "").IndexOf(e.KeyChar) < 0)
                e.Handled = true;
            base.OnKeyPress(e);
        }
    }

    /// <summary>
    /// Строка по маске. A mask of digits only ("nnnnnnnnnn") needs exactly that many digits; a mask with
    /// literals ("nnnnnn.nn") needs at least one digit before the first literal and at most as many
    /// digits in each part as the mask has.
    /// </summary>
    public class VxEditStringMask : VxEditFieldControl
    {
        protected VxMaskBox textBox = new VxMaskBox();

        public VxEditStringMask()
        {
            textBox.TextChanged += (s, e) => ValueChangedOnScreen();
            Controls.Add(textBox);
            OnResize(null);
        }

        protected override Control Editor { get { return textBox; } }

        public string InputMask
        {
            get { return textBox.InputMask; }
            set { textBox.InputMask = value; }
        }

        /// <summary>The mask the value is checked against.</summary>
        public string Mask { get; set; }

        /// <summary>Literals of the mask are kept in the value.</summary>
        public bool IncludeLiterals { get; set; }

        public override string Value
        {
            get { return textBox.Text; }
            set { textBox.Text = value ?? ""; }
        }

        protected override void OnReadOnlyChanged() { textBox.ReadOnly = CSRReadOnly; }

        public static bool MatchesMask(string value, string mask)
        {
            if (string.IsNullOrEmpty(mask)) return true;
            // A digits-only mask needs exactly its length: "nnnnnnnnnnnn" gives ^[0-9]{12}$, so an
            // 11-digit value fails.
            if (mask.All(c => c == 'n')) return Regex.IsMatch(value, "^[0-9]{" + mask.Length + "}$");
            // Splitting with a capture group keeps the literals at odd indexes. For example,
            // "nn.nn.nnnn" gives "nn", ".", "nn", ".", "nnnn".
            var parts = Regex.Split(mask, "([^n])");
            string re = "^";
            for (int i = 0; i < parts.Length; i++)
            {
                if (i % 2 == 1) { re += "(" + Regex.Escape(parts[i]); continue; }
                // The first digit run needs at least one digit; each later literal with its run
                // forms an optional group. The example builds
                // ^[0-9]{1,2}(\.[0-9]{0,2})?(\.[0-9]{0,4})?$, which accepts "1", "01.02" and
                // "01.02.2000" but not "001".
                re += i == 0 ? "[0-9]{1," + parts[i].Length + "}" : "[0-9]{0," + parts[i].Length + "})?";
            }
            return Regex.IsMatch(value, re + "$");
        }

        protected override string CheckValue(out bool isWarning)
        {
            string r = base.CheckValue(out isWarning);
            // A message from the base check is returned first, together with its warning flag.
            if (r != "") return r;
            // The mask check runs only on a non-empty trimmed value, so an empty value passes
            // here. It uses Mask, falling back to InputMask when Mask is empty, and the message
            // quotes the untrimmed value.
            if (Value.Trim() != "" && !MatchesMask(Value.Trim(), string.IsNullOrEmpty(Mask) ? InputMask : Mask))
                return "значение \"" + Value + "\" не соответствует маске " + (string.IsNullOrEmpty(Mask) ? InputMask : Mask);
            return "";
        }
    }

    /// <summary>The choices of a VxEditCase.</summary>
    public class VxCaseItems : IEnumerable<ValueListItem>
    {
        private readonly List<ValueListItem> items = new List<ValueListItem>();
        private readonly VxEditCase owner;

        internal VxCaseItems(VxEditCase owner) { this.owner = owner; }

        /// <summary>
        /// Each addition rebuilds all of the owner's buttons; this class offers no way to remove
        /// items.
        /// </summary>
        public void AddRange(ValueListItem[] range) { items.AddRange(range); owner.RebuildButtons(); }
        public void Add(ValueListItem item) { items.Add(item); owner.RebuildButtons(); }
        public int Count { get { return items.Count; } }
        public ValueListItem this[int i] { get { return items[i]; } }
        public IEnumerator<ValueListItem> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>Выбор: one of a few choices (radio buttons); the record keeps the chosen item's DataValue.</summary>
    public class VxEditCase : VxEditFieldControl
    {
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = false, WrapContents = true, Height = 26 };
        /// <summary>
        /// -1 means nothing is chosen, and Value is then empty.
        /// </summary>
        private int checkedIndex = -1;

        public VxEditCase()
        {
            Items = new VxCaseItems(this);
            Controls.Add(buttons);
            OnResize(null);
        }

        public VxCaseItems Items { get; private set; }

        /// <summary>The checked item hides the rest (kept for the designer).</summary>
        public bool CheckedNumHide { get; set; }

        public string MaskDetermination { get; set; }

        protected override Control Editor { get { return buttons; } }

        public int CheckedIndex
        {
            get { return checkedIndex; }
            set
            {
                // Indexes past the last item become -1. Setting a button's Checked raises its
                // CheckedChanged, so checking one through here also reports a change on screen.
                checkedIndex = value < Items.Count ? value : -1;
                for (int i = 0; i < buttons.Controls.Count; i++)
                    ((RadioButton)buttons.Controls[i]).Checked = i == checkedIndex;
            }
        }

        internal void RebuildButtons()
        {
            buttons.Controls.Clear();
            for (int i = 0; i < Items.Count; i++)
            {
                // Each button captures its own copy, because a for loop's variable is shared by
                // every lambda made in the loop.
                int n = i;
                // Checked is set before the handler is attached, so a rebuild keeps the current
                // choice without reporting a change.
                var rb = new RadioButton { Text = Items[i].DisplayText, AutoSize = true, Checked = i == checkedIndex };
                rb.CheckedChanged += (s, e) => { if (rb.Checked) { checkedIndex = n; ValueChangedOnScreen(); } };
                buttons.Controls.Add(rb);
            }
            // Up to three items fit one 26-pixel row; more items take one row per pair. For
            // example, 5 items give 26 * 3 = 78.
            buttons.Height = Items.Count > 3 ? 26 * ((Items.Count + 1) / 2) : 26;
            OnResize(null);
        }

        static string Text(object v)
        {
            // Invariant culture turns 1m into "1" whatever the user's locale.
            return v == null ? "" : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public override string Value
        {
            get { return checkedIndex >= 0 ? Text(Items[checkedIndex].DataValue) : ""; }
            set
            {
                // A value that matches no item, null included, gives -1 and unchecks every button.
                int i = Items.ToList().FindIndex(it => Text(it.DataValue) == value);
                CheckedIndex = i;
            }
        }

        protected override void OnReadOnlyChanged() { buttons.Enabled = !CSRReadOnly; }
    }

    /// <summary>Пол: male (1) or female (2).</summary>
    public class VxEditSex16 : VxEditCase
    {
        public VxEditSex16()
        {
            CSRCaption = "Пол";
            CSRRecordFieldName = "IdSex";
            // The record's IdSex field holds "1" or "2".
            Items.AddRange(new[] { new ValueListItem { DataValue = 1m, DisplayText = "мужской" }, new ValueListItem { DataValue = 2m, DisplayText = "женский" } });
        }
    }
}
