/*
 * Shows a message-box style dialog as a user control built from a MessageInfoContext. The
 * constructor copies the text, button set, default button, icon and caption into the child
 * controls. OnCreateControl, run once the control is created, sizes the control, sets up the
 * hosting form and focuses the default button. A button click stores that button's DialogResult in
 * Result and closes the host form, so callers read Result after the form has closed.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Library.UI
{
	public partial class MessageBoxView : UserControl
	{
		/// <summary>
		/// Stays None unless one of the buttons is clicked before the form closes.
		/// </summary>
		private DialogResult result = DialogResult.None;
		private string message;
		private MessageBoxButtons buttons = MessageBoxButtons.OK;
		private MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1;
		private Bitmap icon;

		public MessageBoxView(MessageInfoContext message)
		{
			InitializeComponent();

			Message = message.Message;
			Buttons = message.Buttons;
			DefaultButton = message.DefaultButton;
			// A category not matched below leaves both null, so no system icon is shown and the
			// caption comes only from message.Caption.
			Icon icn = null;
			string caption = null;
			switch (message.Category)
			{
			case MessageCategory.Info:
				icn = SystemIcons.Information;
				caption = CorLib.Uc.Properties.Resources.MessageBox_Information;
				break;

			case MessageCategory.Exclamation:
				icn = SystemIcons.Exclamation;
				caption = CorLib.Uc.Properties.Resources.MessageBox_Warning;
				break;

			case MessageCategory.Error:
				icn = SystemIcons.Error;
				caption = CorLib.Uc.Properties.Resources.MessageBox_Error;
				break;

			case MessageCategory.Question:
				icn = SystemIcons.Question;
				caption = CorLib.Uc.Properties.Resources.MessageBox_Question;
				break;
			}
			// A supplied image takes precedence over the category's system icon.
			if (message.Image != null)
				Icon = new Bitmap(message.Image);
			else
				if (icn != null)
					Icon = icn.ToBitmap();

			Caption = !string.IsNullOrEmpty(message.Caption) ? message.Caption : caption;
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// calculate control width
			int minWidth = 40 + (from Control ctrl in grpBottom.Controls
								 where (ctrl is UltraButton) && ctrl.Visible
								 select ctrl.Width + 20)
					    .Sum();
			// Width is the larger of label plus picture and the button row, where the row allows
			// 40 plus 20 per visible button; for example, OK and Cancel at 75 pixels each give 40
			// + 95 + 95 = 230.
			Width = lblMessage.Width + pictureBox.Width > minWidth ? lblMessage.Width + pictureBox.Width : minWidth;
			// Height takes the taller of the label and the picture, then adds the button strip and
			// a 15-pixel margin.
			Height = (lblMessage.Height > pictureBox.Height ? lblMessage.Height : pictureBox.Height) + grpBottom.Height + 15;

			// The host form is sized to this control's computed size before the control docks to
			// fill it.
			Form form = FindForm();
			if (form != null)
			{
				form.Text = Caption;
				form.ClientSize = Size;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
			}
			Dock = DockStyle.Fill;

			// df is the 1-based position of the default among the visible buttons; any other enum
			// value leaves it 0, so no button gets focus.
			int df = 0;
			switch (DefaultButton)
			{
			case MessageBoxDefaultButton.Button1:
				df = 1;
				break;

			case MessageBoxDefaultButton.Button2:
				df = 2;
				break;

			case MessageBoxDefaultButton.Button3:
				df = 3;
				break;
			}

			int i = 0;

			// Visible buttons are counted in the order they were added to grpBottom (Yes, No,
			// Abort, Retry, Ignore, OK, Cancel), so Button2 with OKCancel picks Cancel; if df
			// exceeds the visible count, nothing is focused.
			foreach (var btn in from ctrl in grpBottom.Controls.Cast<Control>()
								select new {ctrl, btn = ctrl as IButtonControl}
								into a
								where a.btn != null
								where a.ctrl.Visible
								select a.ctrl)
			{
				++i;
				if (i == df)
				{
					if (form != null) form.ActiveControl = btn;
					break;
				}
			}
		}

		/// <summary>
		/// Получить результат закрытия окна
		/// </summary>
		public DialogResult Result
		{
			get
			{
				return result;
			}
		}

		/// <summary>
		/// Получить или установить кнопку, которая будет выбрана по умолчанию
		/// </summary>
		public MessageBoxDefaultButton DefaultButton
		{
			get
			{
				return defaultButton;
			}
			set
			{
				defaultButton = value;
			}
		}
		/// <summary>
		/// Получить или установить сообщение
		/// </summary>
		private string Message
		{
			get
			{
				return message;
			}
			set
			{
				message = value;
				lblMessage.Text = message;
			}
		}

		/// <summary>
		/// Получить или установить доступные кнопки
		/// </summary>
		private MessageBoxButtons Buttons
		{
			get
			{
				return buttons;
			}
			set
			{
				buttons = value;
				// Each listed MessageBoxButtons value shows exactly its own buttons and hides the
				// rest, and any other value hides all seven; YesNoCancel also shows Cancel.
				btnOK.Visible = buttons == MessageBoxButtons.OKCancel || buttons == MessageBoxButtons.OK;
				btnCancel.Visible = buttons == MessageBoxButtons.OKCancel || buttons == MessageBoxButtons.RetryCancel ||
									buttons == MessageBoxButtons.YesNoCancel;
				btnAbort.Visible = btnIgnore.Visible = buttons == MessageBoxButtons.AbortRetryIgnore;
				btnRetry.Visible = buttons == MessageBoxButtons.AbortRetryIgnore || buttons == MessageBoxButtons.RetryCancel;
				btnYes.Visible = btnNo.Visible = buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel;
			}
		}

		/// <summary>
		/// Получить или установить заголовок
		/// </summary>
		private string Caption { get; set; }

		/// <summary>
		/// Получить или установить иконку
		/// </summary>
		private Bitmap Icon
		{
			get
			{
				return icon;
			}
			set
			{
				icon = value;
				pictureBox.Image = icon;
			}
		}

		private void ButtonClick(object sender, EventArgs e)
		{
			// All seven buttons route here, and only UltraButton senders are handled; the
			// DialogResult set on each button in the designer becomes Result.
			var btn = sender as UltraButton;
			if (btn == null) return;
			result = btn.DialogResult;
			Form form = FindForm();
			if (form != null) form.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
