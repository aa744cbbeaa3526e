namespace LorreNor.Uc.Infrastructure.Layout.OptionsEditor
{
	partial class ValueEditor
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label valueLabel;
		private System.Windows.Forms.TextBox valueTextBox;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.valueLabel = new System.Windows.Forms.Label();
			this.valueTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// valueLabel
			// 
			this.valueLabel.AutoSize = true;
			this.valueLabel.Location = new System.Drawing.Point(3, 6);
			this.valueLabel.Name = "valueLabel";
			this.valueLabel.TabIndex = 0;
			this.valueLabel.Text = "Значение:";
			// 
			// valueTextBox
			// 
			this.valueTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.valueTextBox.Location = new System.Drawing.Point(70, 3);
			this.valueTextBox.Name = "valueTextBox";
			this.valueTextBox.Size = new System.Drawing.Size(225, 20);
			this.valueTextBox.TabIndex = 1;
			// 
			// ValueEditor
			// 
			this.Controls.Add(this.valueTextBox);
			this.Controls.Add(this.valueLabel);
			this.MinimumSize = new System.Drawing.Size(200, 30);
			this.Name = "ValueEditor";
			this.Size = new System.Drawing.Size(300, 30);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
