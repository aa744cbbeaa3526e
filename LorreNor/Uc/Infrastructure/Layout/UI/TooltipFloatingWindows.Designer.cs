using Infragistics.Win;

namespace LorreNor.Uc.Infrastructure.Layout.UI
{
	partial class TooltipFloatingWindows
	{
		private Infragistics.Win.Misc.UltraPanel tooltipPanel;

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
			Infragistics.Win.Appearance appearance1 = new Appearance();
			this.tooltipPanel = new Infragistics.Win.Misc.UltraPanel();
			this.tooltipPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tooltipPanel
			// 
			appearance1.BorderColor = System.Drawing.SystemColors.ButtonShadow;
			this.tooltipPanel.Appearance = appearance1;
			this.tooltipPanel.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.tooltipPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tooltipPanel.Location = new System.Drawing.Point(0, 0);
			this.tooltipPanel.Name = "tooltipPanel";
			this.tooltipPanel.Size = new System.Drawing.Size(290, 273);
			this.tooltipPanel.TabIndex = 0;
			this.tooltipPanel.TabStop = false;
			this.tooltipPanel.UseFlatMode = DefaultableBoolean.True;
			this.tooltipPanel.UseOsThemes = DefaultableBoolean.True;
			// 
			// TooltipFloatingWindows
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(290, 273);
			this.Controls.Add(this.tooltipPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TooltipFloatingWindows";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Подсказка";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TooltipFloatingWindowsFormClosing);
			this.tooltipPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
