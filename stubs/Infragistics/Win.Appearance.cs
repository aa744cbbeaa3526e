// Stands in for the shared part of Infragistics.Win (Infragistics WinForms): Appearance, AppearancesCollection,
// ValueList/ValueListItem, the shared enums and the ink-button setting. Appearance objects keep what is set on them
// and the controls of this stand-in apply them to the WinForms controls they are built on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Infragistics.Win
{
	public enum DefaultableBoolean { Default, True, False }
	public enum UIElementBorderStyle { Default, None, Solid, Dotted, Etched, TwoColor, Rounded1, Solid2007Window }
	public enum UIElementButtonStyle { Default, Borderless, Button3D, WindowsXPCommandButton, Office2007RibbonButton, Office2007ScrollbarButton }
	public enum GradientStyle { Default, None, Vertical, Horizontal, BackwardDiagonal, Rectangular, GlassTop20, GlassTop37, GlassTop50, GlassBottom50, VerticalWithGlassBottom50 }
	public enum GradientAlignment { Default, Element }
	public enum HAlign { Default, Left, Center }
	public enum VAlign { Default, Middle }
	public enum TextTrimming { Default, EllipsisCharacter, EllipsisWordWithLineLimit }
	public enum HeaderStyle { Default, XPThemed, WindowsXPCommand }
	public enum Alpha { Default, Opaque }
	public enum ValueListDisplayStyle { Default, DisplayText }
	public enum ToolTipTextStyle { Default, Formatted }
	public enum ToolTipImage { Default, Info }
	public enum ToolTipDisplayStyle { Default, Standard, BalloonTip, Office2007 }
	public enum SaveSettingsFormat { Binary, Xml }
	public enum AutoCompleteMode { Default, Suggest }
	public enum EmbeddableElementDisplayStyle { Default, Office2007 }
	public enum ShowInkButton { Default, WhenInkAvailable }
	public enum CheckStyle { None, CheckBox }
	public enum DropDownStyle { Default, DropDown, DropDownList }
	public enum ConditionOperator { Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, Match, NotLike, DoesNotMatch, StartsWith, DoesNotStartWith, EndsWith, DoesNotEndWith, Contains, DoesNotContain }

	/// <summary>Font settings of an <see cref="Appearance"/>.</summary>
	public class FontData
	{
		private string name;
		private float sizeInPoints;
		private DefaultableBoolean bold, italic, underline, strikeout;

		/// <summary>Raised when a setting changes (the controls showing it re-apply it).</summary>
		internal event Action Changed;

		private void OnChanged() { dirty = true; Changed?.Invoke(); }

		public string Name { get { return name; } set { name = value; OnChanged(); } }
		public float SizeInPoints { get { return sizeInPoints; } set { sizeInPoints = value; OnChanged(); } }
		public DefaultableBoolean Bold { get { return bold; } set { bold = value; OnChanged(); } }
		internal DefaultableBoolean Italic { get { return italic; } set { italic = value; OnChanged(); } }
		internal DefaultableBoolean Underline { get { return underline; } set { underline = value; OnChanged(); } }
		internal DefaultableBoolean Strikeout { get { return strikeout; } set { strikeout = value; OnChanged(); } }

		// The *AsString forms are how the designer writes them: "True", "False" or "Default".
		public string BoldAsString { get { return Bold.ToString(); } set { Bold = Parse(value); } }
		public string ItalicAsString { get { return Italic.ToString(); } set { Italic = Parse(value); } }
		public string UnderlineAsString { get { return Underline.ToString(); } set { Underline = Parse(value); } }
		public string StrikeoutAsString { get { return Strikeout.ToString(); } set { Strikeout = Parse(value); } }

		private static DefaultableBoolean Parse(string value) { return (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value, true); }

		/// <summary>The font <paramref name="baseFont"/> changed by what is set here.</summary>
		internal Font Apply(Font baseFont)
		{
			if (baseFont == null) return null;
			if (lastBase == baseFont && lastResult != null && !dirty) return lastResult;
			FontStyle style = baseFont.Style;
			if (Bold == DefaultableBoolean.True) style |= FontStyle.Bold; else if (Bold == DefaultableBoolean.False) style &= ~FontStyle.Bold;
			if (Italic == DefaultableBoolean.True) style |= FontStyle.Italic; else if (Italic == DefaultableBoolean.False) style &= ~FontStyle.Italic;
			if (Underline == DefaultableBoolean.True) style |= FontStyle.Underline; else if (Underline == DefaultableBoolean.False) style &= ~FontStyle.Underline;
			if (Strikeout == DefaultableBoolean.True) style |= FontStyle.Strikeout; else if (Strikeout == DefaultableBoolean.False) style &= ~FontStyle.Strikeout;
			string name = string.IsNullOrEmpty(Name) ? baseFont.Name : Name;
			float size = SizeInPoints > 0 ? SizeInPoints : baseFont.SizeInPoints;
			lastBase = baseFont;
			dirty = false;
			lastResult = style == baseFont.Style && name == baseFont.Name && size == baseFont.SizeInPoints ? baseFont : new Font(name, size, style);
			return lastResult;
		}

		// The last font made, kept until a setting changes.
		private Font lastBase, lastResult;
		private bool dirty;
	}

	/// <summary>Look of an element: colours, image, font and alignment. Keeps what is set on it.</summary>
	public class Appearance
	{
		private readonly FontData fontData = new FontData();

		public Appearance() { fontData.Changed += () => Changed?.Invoke(); }
		public Appearance(string key) : this() { Key = key; }
		public Appearance(string key, int id) : this() { Key = key; }

		/// <summary>Raised when the colours, image or font change (the controls showing it re-apply it).</summary>
		internal event Action Changed;

		private Color backColor, foreColor;
		private object image;

		public string Key { get; set; }
		public Color BackColor { get { return backColor; } set { backColor = value; Changed?.Invoke(); } }
		public Color BackColor2 { get; set; }
		public Color ForeColor { get { return foreColor; } set { foreColor = value; Changed?.Invoke(); } }
		public Color BorderColor { get; set; }
		public Color BorderColor2 { get; set; }
		public Color ForeColorDisabled { get; set; }
		public GradientStyle BackGradientStyle { get; set; }
		public GradientAlignment BackGradientAlignment { get; set; }
		public Alpha BackColorAlpha { get; set; }
		public int AlphaLevel { get; set; }
		public System.Windows.Forms.Cursor Cursor { get; set; }
		public object Image { get { return image; } set { image = value; Changed?.Invoke(); } }
		public Image ImageBackground { get; set; }
		public HAlign ImageHAlign { get; set; }
		public VAlign ImageVAlign { get; set; }
		public HAlign TextHAlign { get; set; }
		public VAlign TextVAlign { get; set; }
		public TextTrimming TextTrimming { get; set; }
		public FontData FontData { get { return fontData; } }
		public string TextHAlignAsString { get { return TextHAlign.ToString(); } set { TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value, true); } }
		public string TextVAlignAsString { get { return TextVAlign.ToString(); } set { TextVAlign = (VAlign)Enum.Parse(typeof(VAlign), value, true); } }

		/// <summary>The values used while drawing.</summary>
		public AppearanceData Data { get { return new AppearanceData { TextVAlign = TextVAlign }; } }

		public void ResetBackColor() { BackColor = Color.Empty; }
		public void ResetImage() { Image = null; }
		public void ResetForeColor() { ForeColor = Color.Empty; }

		/// <summary>Colours and font of this appearance put on a WinForms control (what is left at default stays).</summary>
		internal void ApplyTo(System.Windows.Forms.Control control)
		{
			if (control == null) return;
			if (!BackColor.IsEmpty) control.BackColor = BackColor;
			if (!ForeColor.IsEmpty) control.ForeColor = ForeColor;
			Font f = fontData.Apply(control.Font);
			if (f != control.Font) control.Font = f;
		}
	}

	/// <summary>Named appearances of a control.</summary>
	public class AppearancesCollection : IEnumerable
	{
		private readonly List<Appearance> items = new List<Appearance>();

		public Appearance this[int index] { get { return items[index]; } }
		public Appearance this[string key] { get { return items.Find(a => a.Key == key); } }

		public int Add(Appearance appearance) { items.Add(appearance); return items.Count - 1; }
		public Appearance Add(string key) { var a = new Appearance(key); items.Add(a); return a; }
		public bool Exists(string key) { return items.Exists(a => a.Key == key); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	/// <summary>One entry of a value list: a data value and the text shown for it.</summary>
	public class ValueListItem
	{
		public ValueListItem() { }
		public ValueListItem(object dataValue) { DataValue = dataValue; }
		public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }

		public object DataValue { get; set; }
		private string displayText;
		public string DisplayText { get { return displayText ?? (DataValue == null ? string.Empty : DataValue.ToString()); } set { displayText = value; } }
		public Appearance Appearance { get; set; }

		public override string ToString() { return DisplayText; }
	}

	/// <summary>The items of a value list.</summary>
	public class ValueListItemsCollection : IEnumerable
	{
		private readonly List<ValueListItem> items = new List<ValueListItem>();

		public event EventHandler Changed;

		public int Count { get { return items.Count; } }
		public ValueListItem this[int index] { get { return items[index]; } }

		public int IndexOf(ValueListItem item) { return items.IndexOf(item); }
		public ValueListItem Add(ValueListItem item) { items.Add(item); OnChanged(); return item; }
		public ValueListItem Add(object dataValue) { return Add(new ValueListItem(dataValue)); }
		public ValueListItem Add(object dataValue, string displayText) { return Add(new ValueListItem(dataValue, displayText)); }
		public void AddRange(ValueListItem[] range) { items.AddRange(range); OnChanged(); }
		public void Clear() { items.Clear(); OnChanged(); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

		private void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
	}

	/// <summary>A list of data values with their display texts (used as a column's or an editor's choice list).</summary>
	public class ValueList
	{
		private readonly ValueListItemsCollection items = new ValueListItemsCollection();

		public ValueList() { }
		public ValueList(string key) { Key = key; }

		public string Key { get; set; }
		public ValueListItemsCollection ValueListItems { get { return items; } }
		public ValueListDisplayStyle DisplayStyle { get; set; }
		/// <summary>The index of the item last picked from the list (-1: none).</summary>
		public int SelectedIndex { get; set; } = -1;
		public ValueListItem SelectedItem { get { return SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] : null; } }

		/// <summary>The display text of <paramref name="dataValue"/>, or null when the list does not hold it.</summary>
		internal string GetText(object dataValue)
		{
			foreach (ValueListItem item in items)
				if (Equals(item.DataValue, dataValue) || (item.DataValue != null && dataValue != null && item.DataValue.ToString() == dataValue.ToString()))
					return item.DisplayText;
			return null;
		}
	}
}
