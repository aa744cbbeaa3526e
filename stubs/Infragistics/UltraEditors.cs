// Stands in for Infragistics.Win.UltraWinEditors (Infragistics WinForms): UltraTextEditor (a text box with editor
// buttons on its sides; a drop-down button drops its control down), UltraComboEditor (a combo box over value-list items) and UltraPictureBox. Editors hold,
// show and return their values and raise their value and button events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// Editor buttons are kept in collections that call back into an EditorButtonsHost, which
	/// rebuilds them as flat WinForms buttons on each add or Enabled/Visible change. The text
	/// editor forwards their clicks and hovers as its own events, and the combo editor copies its
	/// value-list items into the base list.
	/// </summary>
	public abstract class EditorButtonBase
	{
		private bool enabled = true;
		private bool visible = true;

		protected EditorButtonBase() { }
		protected EditorButtonBase(string key) { Key = key; }

		public string Key { get; set; }
		public bool Enabled { get { return enabled; } set { enabled = value; Changed?.Invoke(); } }
		public bool Visible { get { return visible; } set { visible = value; Changed?.Invoke(); } }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
		private Appearance appearance;
		internal Action Changed;
	}

	/// <summary>A button shown beside an editor's text.</summary>
	public class EditorButton : EditorButtonBase
	{
		public EditorButton() { }
		public EditorButton(string key) : base(key) { }

		public string Text { get; set; }
		public UIElementButtonStyle ButtonStyle { get; set; }
	}

	/// <summary>A button that drops its control down under the editor (or under the grid cell the editor serves).</summary>
	public class DropDownEditorButton : EditorButton
	{
		public DropDownEditorButton() { }
		public DropDownEditorButton(string key) : base(key) { }

		public Control Control { get; set; }
	}

	public class EditorButtonsCollection : IEnumerable
	{
		private readonly List<EditorButtonBase> items = new List<EditorButtonBase>();
		private readonly Action changed;

		internal EditorButtonsCollection(Action changed) { this.changed = changed; }

		public EditorButtonBase this[int index] { get { return items[index]; } }
		public EditorButtonBase this[string key] { get { return items.First(b => b.Key == key); } }

		public void Add(EditorButtonBase button) { button.Changed = changed; items.Add(button); changed(); }
		public bool Exists(string key) { return items.Any(b => b.Key == key); }
		internal IList<EditorButtonBase> Items { get { return items; } }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public class EditorButtonEventArgs : EventArgs
	{
		public EditorButtonEventArgs(EditorButtonBase button, object context) { Button = button as EditorButton; Context = context; }
		public EditorButton Button { get; }
		public object Context { get; }
	}

	public class CancelableEditorButtonEventArgs : EditorButtonEventArgs
	{
		public CancelableEditorButtonEventArgs(EditorButtonBase button, object context) : base(button, context) { }
		public bool Cancel { get; set; }
	}

	public class EditorButtonUIElement : UIElement
	{
		public EditorButtonUIElement(UIElement parent, EditorButton button) : base(parent, button) { Button = button; }
		public EditorButton Button { get; }
	}

	/// <summary>Lays editor buttons out as WinForms buttons on the left and right of a host control.</summary>
	internal sealed class EditorButtonsHost
	{
		private readonly Control host;
		private readonly List<Button> shown = new List<Button>();

		internal EditorButtonsHost(Control host, Action<EditorButtonBase> click)
		{
			this.host = host;
			Click = click;
			Left = new EditorButtonsCollection(Refresh);
			Right = new EditorButtonsCollection(Refresh);
		}

		internal readonly Action<EditorButtonBase> Click;
		internal EditorButtonsCollection Left { get; }
		internal EditorButtonsCollection Right { get; }
		internal event Action<EditorButtonBase, bool> Hover;

		internal void Refresh()
		{
			foreach (var b in shown) { host.Controls.Remove(b); b.Dispose(); }
			shown.Clear();
			Place(Left, DockStyle.Left);
			Place(Right, DockStyle.Right);
		}

		private void Place(EditorButtonsCollection buttons, DockStyle dock)
		{
			foreach (EditorButtonBase eb in buttons.Items)
			{
				if (!eb.Visible) continue;
				var e = eb as EditorButton;
				var b = new Button { Dock = dock, Width = 22, FlatStyle = FlatStyle.Flat, Enabled = eb.Enabled, Text = e?.Text ?? string.Empty, Image = eb.Appearance?.Image as Image, TabStop = false };
				b.FlatAppearance.BorderSize = 0;
				var button = eb;
				b.Click += (s, a) => Click(button);
				b.MouseEnter += (s, a) => Hover?.Invoke(button, true);
				b.MouseLeave += (s, a) => Hover?.Invoke(button, false);
				host.Controls.Add(b);
				shown.Add(b);
			}
		}
	}

	/// <summary>A text editor: a TextBox with editor buttons; Value is its text.</summary>
	public class UltraTextEditor : UserControl, ISupportInitialize
	{
		public void BeginInit() { SuspendLayout(); }
		public void EndInit() { ResumeLayout(); }

		private readonly TextBox textBox = new TextBox { Dock = DockStyle.Fill, BorderStyle = System.Windows.Forms.BorderStyle.None };
		private readonly EditorButtonsHost buttons;
		private Appearance appearance;

		public UltraTextEditor()
		{
			// A click on a DropDownEditorButton only raises EditorButtonClick here, and the
			// drop-down opens only through ShowDropDown, unlike Infragistics, where clicking the
			// button drops its control down.
			buttons = new EditorButtonsHost(this, b => EditorButtonClick?.Invoke(this, new EditorButtonEventArgs(b, this)));
			buttons.Hover += (b, enter) => (enter ? MouseEnterElement : MouseLeaveElement)?.Invoke(this, new UIElementEventArgs(new EditorButtonUIElement(null, b as EditorButton)));
			Controls.Add(textBox);
			base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			Height = textBox.PreferredHeight + 4;
			textBox.TextChanged += (s, e) => { OnTextChanged(e); ValueChanged?.Invoke(this, EventArgs.Empty); };
			textBox.KeyDown += (s, e) => OnKeyDown(e);
			textBox.KeyPress += (s, e) => OnKeyPress(e);
		}

		public event EventHandler<EditorButtonEventArgs> EditorButtonClick;
		public event EventHandler ValueChanged;
		public event EventHandler<UIElementEventArgs> MouseEnterElement;
		public event EventHandler<UIElementEventArgs> MouseLeaveElement;
		public event EventHandler<CancelableEditorButtonEventArgs> BeforeEditorButtonDropDown;
		public event EventHandler<EditorButtonEventArgs> AfterEditorButtonCloseUp;

		private Form dropDown;
		private DropDownEditorButton droppedButton;

		public EditorButtonsCollection ButtonsRight { get { return buttons.Right; } }
		public EmbeddableElementDisplayStyle DisplayStyle { get; set; }
		public bool UseAppStyling { get; set; }
		public bool ReadOnly { get { return textBox.ReadOnly; } set { textBox.ReadOnly = value; } }

		public Appearance Appearance
		{
			get { return appearance ?? (appearance = new Appearance()); }
			set { appearance = value; value?.ApplyTo(textBox); }
		}

		[Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
		public override string Text { get { return textBox.Text; } set { textBox.Text = value; } }

		/// <summary>Closes the drop-down shown by a drop-down button (AfterEditorButtonCloseUp follows).</summary>
		public void CloseEditorButtonDropDowns() { dropDown?.Hide(); }

		/// <summary>Drops the button's control down under <paramref name="area"/> of <paramref name="owner"/>, unless BeforeEditorButtonDropDown cancels.</summary>
		internal void ShowDropDown(DropDownEditorButton button, Control owner, Rectangle area)
		{
			var args = new CancelableEditorButtonEventArgs(button, this);
			BeforeEditorButtonDropDown?.Invoke(this, args);
			if (args.Cancel || button.Control == null) return;
			// The drop-down is a borderless window under the area; it closes when it loses the focus.
			if (dropDown == null)
			{
				dropDown = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual };
				dropDown.Deactivate += (s, e) => dropDown.Hide();
				dropDown.VisibleChanged += (s, e) => { if (!dropDown.Visible) AfterEditorButtonCloseUp?.Invoke(this, new EditorButtonEventArgs(droppedButton, this)); };
			}
			if (button.Control.Parent != dropDown)
			{
				dropDown.Controls.Clear();
				dropDown.ClientSize = button.Control.Size;
				button.Control.Dock = DockStyle.Fill;
				dropDown.Controls.Add(button.Control);
			}
			droppedButton = button;
			dropDown.Location = owner.PointToScreen(new Point(area.Left, area.Bottom));
			dropDown.Show(owner.FindForm());
			dropDown.Activate();
		}

		public void SelectAll() { textBox.SelectAll(); }
	}

	public class CheckedListSettings
	{
		public Infragistics.Win.CheckStyle CheckBoxStyle { get; set; }
	}

	/// <summary>A combo box whose items are value-list items; Value is the selected item's data value.</summary>
	public class UltraComboEditor : ComboBox, ISupportInitialize
	{
		public void BeginInit() { BeginUpdate(); }
		public void EndInit() { EndUpdate(); }

		private readonly ValueListItemsCollection items = new ValueListItemsCollection();

		public UltraComboEditor()
		{
			base.DropDownStyle = ComboBoxStyle.DropDownList;
			items.Changed += (s, e) => { base.Items.Clear(); foreach (ValueListItem i in items) base.Items.Add(i); };
		}

		public event CancelEventHandler BeforeDropDown;
		public event EventHandler AfterCloseUp;

		public new ValueListItemsCollection Items { get { return items; } }
		/// <summary>
		/// CheckBoxStyle is only stored and the list shows no check boxes in this stub, unlike
		/// Infragistics, which adds them when it is set to show check boxes.
		/// </summary>
		public CheckedListSettings CheckedListSettings { get; } = new CheckedListSettings();

		public new DropDownStyle DropDownStyle
		{
			get { return base.DropDownStyle == ComboBoxStyle.DropDownList ? Infragistics.Win.DropDownStyle.DropDownList : Infragistics.Win.DropDownStyle.DropDown; }
			set { base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDown ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
		}

		protected override void OnDropDown(EventArgs e)
		{
			var args = new CancelEventArgs();
			BeforeDropDown?.Invoke(this, args);
			base.OnDropDown(e);
			// Cancelling BeforeDropDown still lets the list open and then closes it on a later
			// message, unlike Infragistics, where the list does not open at all.
			if (args.Cancel) BeginInvoke((Action)(() => DroppedDown = false));
		}

		protected override void OnDropDownClosed(EventArgs e) { base.OnDropDownClosed(e); AfterCloseUp?.Invoke(this, e); }
	}

	/// <summary>A picture box whose image comes from its appearance.</summary>
	public class UltraPictureBox : PictureBox
	{
		private Appearance appearance;

		public Appearance Appearance
		{
			get { return appearance ?? (appearance = new Appearance()); }
			set { appearance = value; Image = value?.Image as Image; }
		}

		/// <summary>
		/// BorderShadowColor, ImageTransparentColor and BorderStyle are only stored and are not
		/// drawn in this stub, unlike Infragistics.
		/// </summary>
		public Color BorderShadowColor { get; set; }
		public Color ImageTransparentColor { get; set; }
		public new UIElementBorderStyle BorderStyle { get; set; }

		/// <summary>The space around the image.</summary>
		public new Size Padding { get { return new Size(base.Padding.Left, base.Padding.Top); } set { base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height); } }
	}
}
