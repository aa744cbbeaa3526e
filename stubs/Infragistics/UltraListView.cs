// Stands in for Infragistics.Win.UltraWinListView (Infragistics WinForms): UltraListView and its items, as a
// WinForms ListView in details view with check boxes; checking an item raises ItemCheckStateChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinListView
{
	public enum UltraListViewStyle { Details, List }
	public enum ColumnAutoSizeMode { None, FillWorkingArea }
	public enum CheckBoxStyle { None, CheckBox }
	public enum AutoFitColumns { ResizeAllColumns }

	/// <summary>An item: its value is the text shown; its check state follows the list view's check box.</summary>
	public class UltraListViewItem
	{
		internal readonly ListViewItem Item;

		public UltraListViewItem(object value) { Item = new ListViewItem(Convert.ToString(value)) { Tag = this, Name = Convert.ToString(value) }; Value = value; }

		/// <summary>The value shown; the item keeps the key it was made with.</summary>
		public object Value { get { return value; } set { this.value = value; Item.Text = Convert.ToString(value); } }
		private object value;
		public object Tag { get; set; }
		public CheckState CheckState { get { return Item.Checked ? CheckState.Checked : CheckState.Unchecked; } set { Item.Checked = value == CheckState.Checked; } }
	}

	public class UltraListViewItemsCollection : IEnumerable<UltraListViewItem>
	{
		private readonly UltraListView owner;

		internal UltraListViewItemsCollection(UltraListView owner) { this.owner = owner; }

		public int Count { get { return owner.BaseItems.Count; } }

		public UltraListViewItem Add(UltraListViewItem item) { owner.BaseItems.Add(item.Item); return item; }
		public void Clear() { owner.BaseItems.Clear(); }
		public bool Exists(string key) { return owner.BaseItems.ContainsKey(key); }

		public IEnumerator<UltraListViewItem> GetEnumerator() { foreach (ListViewItem i in owner.BaseItems) yield return (UltraListViewItem)i.Tag; }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>
	/// The arguments are empty in this stub, while Infragistics' version also carries the item
	/// whose check state changed, so a handler here has to look through Items to find it.
	/// </summary>
	public class ItemCheckStateChangedEventArgs : EventArgs
	{
	}

	public class UltraListViewMainColumn
	{
		private readonly UltraListView owner;
		internal UltraListViewMainColumn(UltraListView owner) { this.owner = owner; }
		public string Text { get { return owner.Columns.Count > 0 ? owner.Columns[0].Text : null; } set { if (owner.Columns.Count == 0) owner.Columns.Add(value, -2); else owner.Columns[0].Text = value; } }
	}

	public class ItemSettings
	{
		private readonly UltraListView owner;
		internal ItemSettings(UltraListView owner) { this.owner = owner; }
		public DefaultableBoolean AllowEdit { get { return owner.LabelEdit ? DefaultableBoolean.True : DefaultableBoolean.False; } set { owner.LabelEdit = value == DefaultableBoolean.True; } }
		public bool HideSelection { get { return owner.HideSelection; } set { owner.HideSelection = value; } }
	}

	public class ViewSettingsDetails
	{
		private readonly UltraListView owner;
		internal ViewSettingsDetails(UltraListView owner) { this.owner = owner; }
		public bool AllowColumnMoving { get { return owner.AllowColumnReorder; } set { owner.AllowColumnReorder = value; } }
		public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
		public CheckBoxStyle CheckBoxStyle { get { return owner.CheckBoxes ? CheckBoxStyle.CheckBox : CheckBoxStyle.None; } set { owner.CheckBoxes = value != CheckBoxStyle.None; } }
		public AutoFitColumns AutoFitColumns { get; set; }
		public HeaderStyle ColumnHeaderStyle { get; set; }
		public bool FullRowSelect { get { return owner.FullRowSelect; } set { owner.FullRowSelect = value; } }
		public Size ImageSize { get; set; }
	}

	/// <summary>A details list view with checkable items.</summary>
	public class UltraListView : ListView, ISupportInitialize
	{
		public void BeginInit() { BeginUpdate(); }
		public void EndInit() { EndUpdate(); }

		public UltraListView()
		{
			base.View = System.Windows.Forms.View.Details;
			FullRowSelect = true;
			Items = new UltraListViewItemsCollection(this);
			MainColumn = new UltraListViewMainColumn(this);
			ViewSettingsDetails = new ViewSettingsDetails(this);
			ItemSettings = new ItemSettings(this);
		}

		public event EventHandler<ItemCheckStateChangedEventArgs> ItemCheckStateChanged;

		internal ListViewItemCollection BaseItems { get { return base.Items; } }
		public new UltraListViewItemsCollection Items { get; }
		public UltraListViewMainColumn MainColumn { get; }
		public ViewSettingsDetails ViewSettingsDetails { get; }
		public ItemSettings ItemSettings { get; }
		/// <summary>
		/// These two are only stored here. In Infragistics, ImageTransparentColor makes that color
		/// transparent in item images, and UseAppStyling decides whether application styling
		/// applies to the control.
		/// </summary>
		public Color ImageTransparentColor { get; set; }
		public bool UseAppStyling { get; set; }
		/// <summary>
		/// Every style other than None shows as a single-line border in this stub, whereas
		/// Infragistics draws each border style its own way.
		/// </summary>
		public new UIElementBorderStyle BorderStyle { get { return borderStyle; } set { borderStyle = value; base.BorderStyle = value == UIElementBorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; } }
		private UIElementBorderStyle borderStyle;

		public new UltraListViewStyle View { get { return style; } set { style = value; base.View = value == UltraListViewStyle.List ? System.Windows.Forms.View.List : value == UltraListViewStyle.Details ? System.Windows.Forms.View.Details : System.Windows.Forms.View.LargeIcon; } }
		private UltraListViewStyle style;

		protected override void OnItemChecked(ItemCheckedEventArgs e)
		{
			base.OnItemChecked(e);
			if (e.Item.Tag is UltraListViewItem) ItemCheckStateChanged?.Invoke(this, new ItemCheckStateChangedEventArgs());
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (Columns.Count > 0 && ViewSettingsDetails.ColumnAutoSizeMode == ColumnAutoSizeMode.FillWorkingArea) Columns[Columns.Count - 1].Width = -2;
		}
	}
}
