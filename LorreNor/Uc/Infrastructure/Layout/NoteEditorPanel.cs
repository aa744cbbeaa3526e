/*
 * Shows an editable note box under a read-only prompt naming a tree node, with OK and Cancel
 * buttons, for use as a smart part. A caller fills both boxes through Initialize (or blanks them
 * with ClearTreeNodeContext), then listens for OkPressed and CancelPressed. Clicking a button, or
 * pressing Esc or Enter in the note box, raises the matching event, and OK sends the note text
 * with line breaks removed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.FormattedLinkLabel;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace LorreNor.Uc.Infrastructure.Layout
{
	/// <summary>
	/// Summary description for NoteEditorPanel.
	/// </summary>
	public class NoteEditorPanel : System.Windows.Forms.UserControl, ISmartPartInfoProvider
	{
		private UltraFormattedTextEditor teNote;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraButton btnOK;
		private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor teNodeName;

		public event EventHandler OkPressed;
		public event EventHandler CancelPressed;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public NoteEditorPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		#region ISmartPartInfoProvider Members

		/// <summary>
		/// The requested info type is ignored: every call builds a new SmartPartInfo with the same
		/// fixed title and description.
		/// </summary>
		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			SmartPartInfo returnValue = new SmartPartInfo();
            returnValue.Description = "Добавление примечания";
			returnValue.Title = "Примечание";
			return returnValue;
		}

		#endregion

		public void Initialize(string nodeName, string noteText)
		{
			// Null inputs become empty strings, so the boxes never hold null.
			teNote.Text = noteText ?? string.Empty;
            teNodeName.Text = string.Format("Введите примечание для узла \"{0}\":", nodeName ?? string.Empty);
		}

		public void ClearTreeNodeContext()
		{
			// Blanks the note and leaves the prompt with an empty node name between the quotes.
			Initialize(string.Empty, string.Empty);
		}

		private void BtnOkClick(object sender, EventArgs e)
		{
			// Line breaks are removed rather than replaced, so "a\r\nb" is sent as "ab".
			string textWithOutCR = teNote.Text.Replace("\n", "").Replace("\r", "");
			if (OkPressed != null)
			{
				OkPressed(this, new Uc.Infrastructure.Layout.UI.AddNoteEventArgs(textWithOutCR));
			}
		}

		private void BtnCancelClick(object sender, EventArgs e)
		{
			if (CancelPressed != null)
			{
				// Handlers receive null as the event args and must not read them.
				CancelPressed(this, null);
			}
		}

		private void TeNoteKeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 27 /*esc*/) BtnCancelClick (teNote, null);
			// Enter goes through the same path as the OK button, so its text is stripped of line
			// breaks too.
			if (e.KeyChar == 13 /*cr*/) BtnOkClick (teNote, null);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.teNote = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOK = new Infragistics.Win.Misc.UltraButton();
            this.teNodeName = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.SuspendLayout();
            // 
            // teNote
            // 
            appearance1.FontData.BoldAsString = "False";
            appearance1.FontData.ItalicAsString = "False";
            appearance1.FontData.Name = "Microsoft Sans Serif";
            appearance1.FontData.SizeInPoints = 8.25F;
            appearance1.FontData.StrikeoutAsString = "False";
            appearance1.FontData.UnderlineAsString = "False";
            this.teNote.Appearance = appearance1;
            this.teNote.Location = new System.Drawing.Point(0, 50);
            this.teNote.Name = "teNote";
            this.teNote.Size = new System.Drawing.Size(200, 60);
            this.teNote.TabIndex = 0;
            this.teNote.Value = "";
            this.teNote.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TeNoteKeyPress);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(105, 123);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(22, 123);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "ОК";
            this.btnOK.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // teNodeName
            // 
            appearance2.FontData.BoldAsString = "False";
            appearance2.FontData.ItalicAsString = "False";
            appearance2.FontData.Name = "Microsoft Sans Serif";
            appearance2.FontData.SizeInPoints = 8.25F;
            appearance2.FontData.StrikeoutAsString = "False";
            appearance2.FontData.UnderlineAsString = "False";
            this.teNodeName.Appearance = appearance2;
            this.teNodeName.Location = new System.Drawing.Point(0, 0);
            this.teNodeName.Name = "teNodeName";
            this.teNodeName.ReadOnly = true;
            this.teNodeName.Size = new System.Drawing.Size(200, 48);
            this.teNodeName.TabIndex = 3;
            this.teNodeName.Value = "";
            // 
            // NoteEditorPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.teNodeName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.teNote);
            this.Name = "NoteEditorPanel";
            this.Size = new System.Drawing.Size(203, 152);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
