// Stands in for Infragistics.Win.UltraWinEditors (Infragistics WinForms): UltraTextEditor (a TextBox with editor
// buttons), UltraComboEditor (a ComboBox over value-list items) and UltraPictureBox. Editors hold, show and return
// their values and raise their value events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinEditors
{
	public abstract class EditorButtonBase
	{
	}

	public class EditorButton : EditorButtonBase
	{
	}

	public class EditorButtonEventArgs : EventArgs { }

	public class EditorButtonUIElement : UIElement
	{
		public EditorButtonUIElement(UIElement parent, EditorButtonBase button) : base(parent, button) { }
	}

	public class UltraTextEditor : TextBox
	{
	}

	public class UltraComboEditor : ComboBox
	{
	}

	public class UltraPictureBox : PictureBox
	{
	}
}
