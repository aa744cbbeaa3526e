namespace LorreNor.Uc.Infrastructure.Layout.UI.Tooltip
{
	internal sealed partial class TooltipInfoPanel
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tooltipRichTextBox = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// tooltipRichTextBox
			// 
			this.tooltipRichTextBox.AutoWordSelection = true;
			this.tooltipRichTextBox.BackColor = System.Drawing.SystemColors.Info;
			this.tooltipRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tooltipRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tooltipRichTextBox.Location = new System.Drawing.Point(0, 0);
			this.tooltipRichTextBox.Name = "tooltipRichTextBox";
			this.tooltipRichTextBox.ReadOnly = true;
			this.tooltipRichTextBox.ShortcutsEnabled = false;
			this.tooltipRichTextBox.Size = new System.Drawing.Size(275, 140);
			this.tooltipRichTextBox.TabIndex = 0;
			this.tooltipRichTextBox.TabStop = false;
			this.tooltipRichTextBox.Text = "";
			// 
			// TooltipInfoPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tooltipRichTextBox);
			this.Name = "TooltipInfoPanel";
			this.Size = new System.Drawing.Size(275, 140);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.RichTextBox tooltipRichTextBox;
	}
}
