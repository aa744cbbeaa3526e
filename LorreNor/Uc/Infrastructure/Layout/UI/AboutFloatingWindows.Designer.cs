using Infragistics.Win;

namespace LorreNor.Uc.Infrastructure.Layout.UI
{
	internal partial class AboutFloatingWindows
	{
		private Infragistics.Win.Misc.UltraPanel aboutPanel;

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
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance = new Appearance();
			this.aboutPanel = new Infragistics.Win.Misc.UltraPanel();
			this.aboutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// aboutPanel
			// 
			appearance.BorderColor = System.Drawing.SystemColors.ButtonShadow;
			this.aboutPanel.Appearance = appearance;
			this.aboutPanel.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.aboutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.aboutPanel.Location = new System.Drawing.Point(0, 0);
			this.aboutPanel.Name = "aboutPanel";
			this.aboutPanel.Size = new System.Drawing.Size(584, 361);
			this.aboutPanel.TabIndex = 0;
			this.aboutPanel.UseFlatMode = DefaultableBoolean.True;
			this.aboutPanel.UseOsThemes = DefaultableBoolean.True;
			// 
			// AboutFloatingWindows
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 361);
			this.Controls.Add(this.aboutPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "AboutFloatingWindows";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "О программе";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TooltipFloatingWindowsFormClosing);
			this.aboutPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
