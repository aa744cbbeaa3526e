namespace LorreNor.Navigator
{
	partial class NavigatorDropDownListControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Освобождение ресурсов контрола
		/// </summary>
		/// <param name="disposing">Признак освобождения управляемых ресурсов</param>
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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.backPanel = new Infragistics.Win.Misc.UltraPanel();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.navigatorControl = new LorreNor.Navigator.NavigatorControl();
			this.backPanel.ClientArea.SuspendLayout();
			this.backPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// backPanel
			// 
			appearance1.BackColor2 = System.Drawing.Color.LightCyan;
			appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance1.BorderColor = System.Drawing.Color.SteelBlue;
			this.backPanel.Appearance = appearance1;
			this.backPanel.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			// 
			// backPanel.ClientArea
			// 
            this.backPanel.ClientArea.Controls.Add(this.navigatorControl);
            this.backPanel.ClientArea.Controls.Add(this.btnClose);
			this.backPanel.ClientArea.Controls.Add(this.btnApply);
			this.backPanel.ClientArea.Controls.Add(this.btnRefresh);
            this.backPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.backPanel.Location = new System.Drawing.Point(0, 0);
			this.backPanel.Name = "backPanel";
			this.backPanel.Size = new System.Drawing.Size(453, 291);
			this.backPanel.TabIndex = 4;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(373, 260);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 22);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Закрыть";
			this.toolTip1.SetToolTip(this.btnClose, "Не изменять значения условия (Esc)");
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnApply
			// 
			this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnApply.Location = new System.Drawing.Point(292, 260);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(75, 22);
			this.btnApply.TabIndex = 2;
			this.btnApply.Text = "Выбрать";
			this.toolTip1.SetToolTip(this.btnApply, "Установить выбранные записи в качестве значений условия (Enter)");
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRefresh.Location = new System.Drawing.Point(1, 260);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(75, 22);
			this.btnRefresh.TabIndex = 1;
			this.btnRefresh.Text = "Обновить";
			this.toolTip1.SetToolTip(this.btnRefresh, "Обновить данные справочника (F5)");
			this.btnRefresh.UseVisualStyleBackColor = true;
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// navigatorControl
			// 
			this.navigatorControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.navigatorControl.ControlLayout = NavigatorLayout.Simple;
			this.navigatorControl.Location = new System.Drawing.Point(-2, -2);
			this.navigatorControl.Name = "navigatorControl";
			this.navigatorControl.ShowPopupMessage = true;
			this.navigatorControl.Size = new System.Drawing.Size(453, 256);
			this.navigatorControl.TabIndex = 0;
			// 
			// NavigatorDropDownListControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.backPanel);
			this.MinimumSize = new System.Drawing.Size(453, 291);
			this.Name = "NavigatorDropDownListControl";
			this.Size = new System.Drawing.Size(453, 291);
			this.backPanel.ClientArea.ResumeLayout(false);
			this.backPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private Infragistics.Win.Misc.UltraPanel backPanel;
        private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnRefresh;
		private NavigatorControl navigatorControl;
    }
}
