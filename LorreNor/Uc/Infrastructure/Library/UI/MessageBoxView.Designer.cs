namespace LorreNor.Uc.Infrastructure.Library.UI
{
	partial class MessageBoxView
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Layout.GridBagConstraint gridBagConstraint1 = new Infragistics.Win.Layout.GridBagConstraint();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageBoxView));
			Infragistics.Win.Layout.GridBagConstraint gridBagConstraint2 = new Infragistics.Win.Layout.GridBagConstraint();
			this.flowLayoutManagerBottom = new Infragistics.Win.Misc.UltraFlowLayoutManager(this.components);
			this.grpBottom = new Infragistics.Win.Misc.UltraGroupBox();
			this.btnYes = new Infragistics.Win.Misc.UltraButton();
			this.btnNo = new Infragistics.Win.Misc.UltraButton();
			this.btnAbort = new Infragistics.Win.Misc.UltraButton();
			this.btnRetry = new Infragistics.Win.Misc.UltraButton();
			this.btnIgnore = new Infragistics.Win.Misc.UltraButton();
			this.btnOK = new Infragistics.Win.Misc.UltraButton();
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.grpTop = new Infragistics.Win.Misc.UltraGroupBox();
			this.pictureBox = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.lblMessage = new Infragistics.Win.Misc.UltraLabel();
			this.grpBackground = new Infragistics.Win.Misc.UltraGroupBox();
			this.gridBagLayoutManager = new Infragistics.Win.Misc.UltraGridBagLayoutManager(this.components);
			((System.ComponentModel.ISupportInitialize)(this.flowLayoutManagerBottom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpBottom)).BeginInit();
			this.grpBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpTop)).BeginInit();
			this.grpTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpBackground)).BeginInit();
			this.grpBackground.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridBagLayoutManager)).BeginInit();
			this.SuspendLayout();
			// 
			// flowLayoutManagerBottom
			// 
			this.flowLayoutManagerBottom.ContainerControl = this.grpBottom;
			this.flowLayoutManagerBottom.HorizontalAlignment = Infragistics.Win.Layout.DefaultableFlowLayoutAlignment.Center;
			this.flowLayoutManagerBottom.VerticalAlignment = Infragistics.Win.Layout.DefaultableFlowLayoutAlignment.Center;
			// 
			// grpBottom
			// 
			appearance1.BackColor = System.Drawing.Color.Transparent;
			this.grpBottom.Appearance = appearance1;
			this.grpBottom.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedFlat;
			this.grpBottom.Controls.Add(this.btnYes);
			this.grpBottom.Controls.Add(this.btnNo);
			this.grpBottom.Controls.Add(this.btnAbort);
			this.grpBottom.Controls.Add(this.btnRetry);
			this.grpBottom.Controls.Add(this.btnIgnore);
			this.grpBottom.Controls.Add(this.btnOK);
			this.grpBottom.Controls.Add(this.btnCancel);
			this.grpBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.grpBottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this.grpBottom.Location = new System.Drawing.Point(1, 79);
			this.grpBottom.Name = "grpBottom";
			this.grpBottom.Size = new System.Drawing.Size(675, 37);
			this.grpBottom.TabIndex = 6;
			// 
			// btnYes
			// 
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Location = new System.Drawing.Point(37, 5);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new System.Drawing.Size(75, 23);
			this.btnYes.TabIndex = 2;
			this.btnYes.Text = "Да";
			this.btnYes.Click += new System.EventHandler(this.ButtonClick);
			// 
			// btnNo
			// 
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Location = new System.Drawing.Point(117, 5);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new System.Drawing.Size(75, 23);
			this.btnNo.TabIndex = 3;
			this.btnNo.Text = "Нет";
			this.btnNo.Click += new System.EventHandler(this.ButtonClick);
			// 
			// btnAbort
			// 
			this.btnAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.btnAbort.Location = new System.Drawing.Point(197, 5);
			this.btnAbort.Name = "btnAbort";
			this.btnAbort.Size = new System.Drawing.Size(90, 23);
			this.btnAbort.TabIndex = 4;
			this.btnAbort.Text = "Прервать";
			this.btnAbort.Click += new System.EventHandler(this.ButtonClick);
			// 
			// btnRetry
			// 
			this.btnRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.btnRetry.Location = new System.Drawing.Point(292, 5);
			this.btnRetry.Name = "btnRetry";
			this.btnRetry.Size = new System.Drawing.Size(90, 23);
			this.btnRetry.TabIndex = 5;
			this.btnRetry.Text = "Повторить";
			this.btnRetry.Click += new System.EventHandler(this.ButtonClick);
			// 
			// btnIgnore
			// 
			this.btnIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			this.btnIgnore.Location = new System.Drawing.Point(387, 5);
			this.btnIgnore.Name = "btnIgnore";
			this.btnIgnore.Size = new System.Drawing.Size(90, 23);
			this.btnIgnore.TabIndex = 6;
			this.btnIgnore.Text = "Игнорировать";
			this.btnIgnore.Click += new System.EventHandler(this.ButtonClick);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(482, 5);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "ОК";
			this.btnOK.Click += new System.EventHandler(this.ButtonClick);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(562, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Отмена";
			this.btnCancel.Click += new System.EventHandler(this.ButtonClick);
			// 
			// grpTop
			// 
			appearance2.BackColor = System.Drawing.Color.Transparent;
			this.grpTop.Appearance = appearance2;
			this.grpTop.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedFlat;
			this.grpTop.Controls.Add(this.pictureBox);
			this.grpTop.Controls.Add(this.lblMessage);
			this.grpTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpTop.ForeColor = System.Drawing.SystemColors.ControlText;
			this.grpTop.Location = new System.Drawing.Point(1, 0);
			this.grpTop.Name = "grpTop";
			this.grpTop.Size = new System.Drawing.Size(675, 79);
			this.grpTop.TabIndex = 7;
			// 
			// pictureBox
			// 
			this.pictureBox.Anchor = System.Windows.Forms.AnchorStyles.None;
			appearance3.BorderColor = System.Drawing.Color.Transparent;
			this.pictureBox.Appearance = appearance3;
			this.pictureBox.AutoSize = true;
			this.pictureBox.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox.BorderShadowColor = System.Drawing.Color.Empty;
			this.pictureBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			gridBagConstraint1.Anchor = Infragistics.Win.Layout.AnchorType.Right;
			gridBagConstraint1.OriginX = 1;
			gridBagConstraint1.OriginY = 1;
			this.gridBagLayoutManager.SetGridBagConstraint(this.pictureBox, gridBagConstraint1);
			this.pictureBox.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.pictureBox.Location = new System.Drawing.Point(268, 5);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Padding = new System.Drawing.Size(10, 10);
			this.pictureBox.Size = new System.Drawing.Size(68, 68);
			this.pictureBox.TabIndex = 0;
			// 
			// lblMessage
			// 
			this.lblMessage.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.lblMessage.AutoSize = true;
			gridBagConstraint2.Anchor = Infragistics.Win.Layout.AnchorType.Center;
			gridBagConstraint2.OriginX = 2;
			gridBagConstraint2.OriginY = 1;
			this.gridBagLayoutManager.SetGridBagConstraint(this.lblMessage, gridBagConstraint2);
			this.lblMessage.Location = new System.Drawing.Point(336, 22);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Padding = new System.Drawing.Size(10, 10);
			this.lblMessage.Size = new System.Drawing.Size(70, 34);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = "message";
			// 
			// grpBackground
			// 
			this.grpBackground.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedFlat;
			this.grpBackground.Controls.Add(this.grpTop);
			this.grpBackground.Controls.Add(this.grpBottom);
			this.grpBackground.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpBackground.Location = new System.Drawing.Point(0, 0);
			this.grpBackground.Name = "grpBackground";
			this.grpBackground.Size = new System.Drawing.Size(677, 117);
			this.grpBackground.TabIndex = 0;
			// 
			// gridBagLayoutManager
			// 
			this.gridBagLayoutManager.ContainerControl = this.grpTop;
			// 
			// MessageBoxView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpBackground);
			this.Name = "MessageBoxView";
			this.Size = new System.Drawing.Size(677, 117);
			((System.ComponentModel.ISupportInitialize)(this.flowLayoutManagerBottom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpBottom)).EndInit();
			this.grpBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grpTop)).EndInit();
			this.grpTop.ResumeLayout(false);
			this.grpTop.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpBackground)).EndInit();
			this.grpBackground.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridBagLayoutManager)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private Infragistics.Win.Misc.UltraFlowLayoutManager flowLayoutManagerBottom;
		private Infragistics.Win.Misc.UltraGroupBox grpBackground;
		private Infragistics.Win.Misc.UltraGroupBox grpBottom;
		private Infragistics.Win.Misc.UltraButton btnIgnore;
		private Infragistics.Win.Misc.UltraButton btnRetry;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraButton btnOK;
		private Infragistics.Win.Misc.UltraButton btnAbort;
		private Infragistics.Win.Misc.UltraButton btnNo;
		private Infragistics.Win.Misc.UltraButton btnYes;
		private Infragistics.Win.Misc.UltraGroupBox grpTop;
		private Infragistics.Win.Misc.UltraLabel lblMessage;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox pictureBox;
		private Infragistics.Win.Misc.UltraGridBagLayoutManager gridBagLayoutManager;
	}
}
