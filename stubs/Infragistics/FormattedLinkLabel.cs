// Stands in for Infragistics.Win.FormattedLinkLabel (Infragistics WinForms): UltraFormattedLinkLabel and
// UltraFormattedTextEditor, which show text written in a small XML-like markup (<br/>, <b>, <a>, <img data=.../>),
// and FormattedLinkEditor.EncodeImage. The markup is shown as plain text with line breaks.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace Infragistics.Win.FormattedLinkLabel
{
	public enum TreatValueAs { Auto, PlainText }
	[Flags] public enum FormattedTextMenuItems { Copy = 2 }

	internal static class Markup
	{
		internal static string ToPlain(string value)
		{
			if (value == null) return string.Empty;
			string s = Regex.Replace(value, "<br\\s*/?>", Environment.NewLine, RegexOptions.IgnoreCase);
			s = Regex.Replace(s, "<[^>]+>", string.Empty);
			return s.Replace("&nbsp;", " ").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
		}
	}

	/// <summary>A label that shows formatted text and editor buttons; clicking it raises LinkClicked.</summary>
	public class UltraFormattedLinkLabel : UserControl
	{
		private readonly Label label = new Label { Dock = DockStyle.Fill, AutoEllipsis = true };
		private readonly EditorButtonsHost buttons;
		private Appearance appearance;
		private object value;

		public UltraFormattedLinkLabel()
		{
			buttons = new EditorButtonsHost(this, b => EditorButtonClick?.Invoke(this, new EditorButtonEventArgs(b, this)));
			Controls.Add(label);
			label.Click += (s, e) => OnClick(e);
		}

		public event EventHandler<EditorButtonEventArgs> EditorButtonClick;

		public object Value { get { return value; } set { this.value = value; label.Text = Markup.ToPlain(Convert.ToString(value)); } }
		public EditorButtonsCollection ButtonsLeft { get { return buttons.Left; } }
		public EditorButtonsCollection ButtonsRight { get { return buttons.Right; } }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; value?.ApplyTo(label); } }
		public Appearance LinkAppearance { get; set; }
		public Appearance VisitedLinkAppearance { get; set; }
		public Color ImageTransparentColor { get; set; }
		public bool UseAppStyling { get; set; }
		public DefaultableBoolean UseOsThemes { get; set; }
		public bool WrapText { get { return !label.AutoEllipsis; } set { label.AutoEllipsis = !value; } }
		public new UIElementBorderStyle BorderStyle { get { return borderStyle; } set { borderStyle = value; base.BorderStyle = value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; } }
		private UIElementBorderStyle borderStyle;
	}

	/// <summary>A read-only text box that shows formatted text (or plain text, as TreatValueAs says).</summary>
	public class UltraFormattedTextEditor : RichTextBox
	{
		private Appearance appearance;
		private object value;

		public UltraFormattedTextEditor() { BorderStyle = System.Windows.Forms.BorderStyle.None; }

		public TreatValueAs TreatValueAs { get; set; }
		public FormattedTextMenuItems ContextMenuItems { get; set; }
		public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; value?.ApplyTo(this); } }

		/// <summary>The value: what was set, until the user edits the text, then the text.</summary>
		public object Value
		{
			get { return shown == Text ? value : Text; }
			set { this.value = value; string s = Convert.ToString(value) ?? string.Empty; Text = TreatValueAs == TreatValueAs.PlainText ? s : Markup.ToPlain(s); shown = Text; }
		}
		private string shown;
	}

	public static class FormattedLinkEditor
	{
		/// <summary>The image as base-64 PNG, as an img tag's data attribute holds it.</summary>
		public static string EncodeImage(Image image)
		{
			using (var ms = new MemoryStream())
			{
				image.Save(ms, ImageFormat.Png);
				return Convert.ToBase64String(ms.ToArray());
			}
		}
	}
}
