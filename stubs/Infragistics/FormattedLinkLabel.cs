// Stands in for Infragistics.Win.FormattedLinkLabel (Infragistics WinForms): UltraFormattedLinkLabel and
// UltraFormattedTextEditor, which show formatted (XML-like markup) text, and FormattedLinkEditor.EncodeImage.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.FormattedLinkLabel
{
	public enum TreatValueAs { Text, FormattedText, URL }

	public class UltraFormattedLinkLabel : Label
	{
	}

	public class UltraFormattedTextEditor : RichTextBox
	{
	}

	public static class FormattedLinkEditor
	{
	}
}
