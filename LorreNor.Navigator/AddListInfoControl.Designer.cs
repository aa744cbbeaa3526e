using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;

namespace LorreNor.Navigator
{
	partial class AddListInfoControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Освобождение ресурсов контрола.
		/// </summary>
		/// <param name="disposing">Признак освобождения управляемых ресурсов.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.ultraPanel = new Infragistics.Win.Misc.UltraPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.grpPeriod = new System.Windows.Forms.GroupBox();
            this.optZero = new System.Windows.Forms.RadioButton();
            this.optYear = new System.Windows.Forms.RadioButton();
            this.optMonth = new System.Windows.Forms.RadioButton();
            this.optWeek = new System.Windows.Forms.RadioButton();
            this.optDay = new System.Windows.Forms.RadioButton();
            this.txtListName = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.ultraPanel.ClientArea.SuspendLayout();
            this.ultraPanel.SuspendLayout();
            this.grpPeriod.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraPanel
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            appearance2.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            this.ultraPanel.Appearance = appearance2;
            this.ultraPanel.AutoSize = true;
            this.ultraPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ultraPanel.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            // 
            // ultraPanel.ClientArea
            // 
            this.ultraPanel.ClientArea.Controls.Add(this.btnCancel);
            this.ultraPanel.ClientArea.Controls.Add(this.btnCreate);
            this.ultraPanel.ClientArea.Controls.Add(this.grpPeriod);
            this.ultraPanel.ClientArea.Controls.Add(this.txtListName);
            this.ultraPanel.ClientArea.Controls.Add(this.lblInfo);
            this.ultraPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraPanel.Location = new System.Drawing.Point(0, 0);
            this.ultraPanel.MinimumSize = new System.Drawing.Size(320, 200);
            this.ultraPanel.Name = "ultraPanel";
            this.ultraPanel.Size = new System.Drawing.Size(320, 200);
            this.ultraPanel.TabIndex = 10;
            this.ultraPanel.UseAppStyling = false;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(220, 161);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(82, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnCreate
            // 
            this.btnCreate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCreate.Enabled = false;
            this.btnCreate.Location = new System.Drawing.Point(132, 161);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(82, 23);
            this.btnCreate.TabIndex = 13;
            this.btnCreate.Text = "Создать";
            this.btnCreate.UseVisualStyleBackColor = true;
            // 
            // grpPeriod
            // 
            this.grpPeriod.BackColor = System.Drawing.Color.Transparent;
            this.grpPeriod.Controls.Add(this.optZero);
            this.grpPeriod.Controls.Add(this.optYear);
            this.grpPeriod.Controls.Add(this.optMonth);
            this.grpPeriod.Controls.Add(this.optWeek);
            this.grpPeriod.Controls.Add(this.optDay);
            this.grpPeriod.Location = new System.Drawing.Point(6, 55);
            this.grpPeriod.Name = "grpPeriod";
            this.grpPeriod.Size = new System.Drawing.Size(296, 100);
            this.grpPeriod.TabIndex = 1;
            this.grpPeriod.TabStop = false;
            this.grpPeriod.Text = "Сроком";
            // 
            // optZero
            // 
            this.optZero.AutoSize = true;
            this.optZero.BackColor = System.Drawing.Color.Transparent;
            this.optZero.Location = new System.Drawing.Point(137, 42);
            this.optZero.Name = "optZero";
            this.optZero.Size = new System.Drawing.Size(78, 17);
            this.optZero.TabIndex = 6;
            this.optZero.Tag = "0";
            this.optZero.Text = "бессрочно";
            this.optZero.UseVisualStyleBackColor = false;
            // 
            // optYear
            // 
            this.optYear.AutoSize = true;
            this.optYear.BackColor = System.Drawing.Color.Transparent;
            this.optYear.Location = new System.Drawing.Point(137, 19);
            this.optYear.Name = "optYear";
            this.optYear.Size = new System.Drawing.Size(57, 17);
            this.optYear.TabIndex = 5;
            this.optYear.Tag = "365";
            this.optYear.Text = "на год";
            this.optYear.UseVisualStyleBackColor = false;
            // 
            // optMonth
            // 
            this.optMonth.AutoSize = true;
            this.optMonth.BackColor = System.Drawing.Color.Transparent;
            this.optMonth.Location = new System.Drawing.Point(16, 65);
            this.optMonth.Name = "optMonth";
            this.optMonth.Size = new System.Drawing.Size(72, 17);
            this.optMonth.TabIndex = 4;
            this.optMonth.Tag = "30";
            this.optMonth.Text = "на месяц";
            this.optMonth.UseVisualStyleBackColor = false;
            // 
            // optWeek
            // 
            this.optWeek.AutoSize = true;
            this.optWeek.BackColor = System.Drawing.Color.Transparent;
            this.optWeek.Location = new System.Drawing.Point(16, 42);
            this.optWeek.Name = "optWeek";
            this.optWeek.Size = new System.Drawing.Size(78, 17);
            this.optWeek.TabIndex = 3;
            this.optWeek.Tag = "7";
            this.optWeek.Text = "на неделю";
            this.optWeek.UseVisualStyleBackColor = false;
            // 
            // optDay
            // 
            this.optDay.AutoSize = true;
            this.optDay.BackColor = System.Drawing.Color.Transparent;
            this.optDay.Checked = true;
            this.optDay.Location = new System.Drawing.Point(16, 19);
            this.optDay.Name = "optDay";
            this.optDay.Size = new System.Drawing.Size(91, 17);
            this.optDay.TabIndex = 2;
            this.optDay.TabStop = true;
            this.optDay.Tag = "1";
            this.optDay.Text = "на один день";
            this.optDay.UseVisualStyleBackColor = false;
            // 
            // txtListName
            // 
            this.txtListName.Location = new System.Drawing.Point(6, 23);
            this.txtListName.MaxLength = 255;
            this.txtListName.Name = "txtListName";
            this.txtListName.Size = new System.Drawing.Size(296, 20);
            this.txtListName.TabIndex = 0;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Location = new System.Drawing.Point(3, 7);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(126, 13);
            this.lblInfo.TabIndex = 10;
            this.lblInfo.Text = "Создать новый список:";
            // 
            // AddListInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ultraPanel);
            this.MinimumSize = new System.Drawing.Size(320, 200);
            this.Name = "AddListInfoControl";
            this.Size = new System.Drawing.Size(320, 200);
            this.ultraPanel.ClientArea.ResumeLayout(false);
            this.ultraPanel.ClientArea.PerformLayout();
            this.ultraPanel.ResumeLayout(false);
            this.ultraPanel.PerformLayout();
            this.grpPeriod.ResumeLayout(false);
            this.grpPeriod.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#endregion

        private UltraPanel ultraPanel;
        private Button btnCancel;
        private Button btnCreate;
        private GroupBox grpPeriod;
        private RadioButton optZero;
        private RadioButton optYear;
        private RadioButton optMonth;
        private RadioButton optWeek;
        private RadioButton optDay;
        private TextBox txtListName;
        private Label lblInfo;
	}
}
