namespace LorreNor.Navigator
{
    partial class NavigatorListInfoControl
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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.backPanel = new Infragistics.Win.Misc.UltraPanel();
            this.infoPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblCount = new System.Windows.Forms.Label();
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.btnOptions = new Infragistics.Win.Misc.UltraButton();
            this.btnRemove = new Infragistics.Win.Misc.UltraButton();
            this.btnAdd = new Infragistics.Win.Misc.UltraButton();
            this.lblInfo = new System.Windows.Forms.Label();
            this.toolTipInfo = new System.Windows.Forms.ToolTip(this.components);
            this.backPanel.ClientArea.SuspendLayout();
            this.backPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // backPanel
            // 
            appearance1.AlphaLevel = ((short)(150));
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BackColor2 = System.Drawing.Color.PaleTurquoise;
            appearance1.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance1.BorderColor = System.Drawing.Color.LightGray;
            this.backPanel.Appearance = appearance1;
            // 
            // backPanel.ClientArea
            // 
            this.backPanel.ClientArea.Controls.Add(this.infoPanel);
            this.backPanel.ClientArea.Controls.Add(this.btnOptions);
            this.backPanel.ClientArea.Controls.Add(this.btnRemove);
            this.backPanel.ClientArea.Controls.Add(this.btnAdd);
            this.backPanel.ClientArea.Controls.Add(this.lblInfo);
            this.backPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.backPanel.Location = new System.Drawing.Point(0, 0);
            this.backPanel.Name = "backPanel";
            this.backPanel.Size = new System.Drawing.Size(500, 54);
            this.backPanel.TabIndex = 0;
            this.backPanel.UseAppStyling = false;
            this.backPanel.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.backPanel.MouseEnterClient += new System.EventHandler(this.backPanel_MouseEnterClient);
            this.backPanel.MouseLeaveClient += new System.EventHandler(this.backPanel_MouseLeaveClient);
            // 
            // infoPanel
            // 
            this.infoPanel.BackColor = System.Drawing.Color.Transparent;
            this.infoPanel.ColumnCount = 2;
            this.infoPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.infoPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.infoPanel.Controls.Add(this.lblCount, 0, 0);
            this.infoPanel.Controls.Add(this.lblName, 0, 0);
            this.infoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoPanel.Location = new System.Drawing.Point(0, 0);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.RowCount = 1;
            this.infoPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.infoPanel.Size = new System.Drawing.Size(500, 22);
            this.infoPanel.TabIndex = 24;
            // 
            // lblCount
            // 
            this.lblCount.BackColor = System.Drawing.Color.Transparent;
            this.lblCount.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCount.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblCount.Location = new System.Drawing.Point(63, 0);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(434, 15);
            this.lblCount.TabIndex = 25;
            this.lblCount.Text = "Записей #";
            this.lblCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblName
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            appearance2.FontData.BoldAsString = "True";
            appearance2.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lblName.Appearance = appearance2;
            this.lblName.AutoSize = true;
            this.lblName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblName.Location = new System.Drawing.Point(3, 3);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(54, 14);
            this.lblName.TabIndex = 24;
            this.lblName.Text = "ListName";
            // 
            // btnOptions
            // 
            this.btnOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance3.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.btnOptions.Appearance = appearance3;
            this.btnOptions.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            appearance4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOptions.HotTrackAppearance = appearance4;
            this.btnOptions.Location = new System.Drawing.Point(472, 28);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(20, 20);
            this.btnOptions.TabIndex = 22;
            this.btnOptions.UseAppStyling = false;
            this.btnOptions.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.btnOptions.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnOptions.Visible = false;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance5.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance5.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.btnRemove.Appearance = appearance5;
            this.btnRemove.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            appearance6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRemove.HotTrackAppearance = appearance6;
            this.btnRemove.Location = new System.Drawing.Point(446, 28);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(20, 20);
            this.btnRemove.TabIndex = 20;
            this.btnRemove.UseAppStyling = false;
            this.btnRemove.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.btnRemove.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnRemove.Visible = false;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance7.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance7.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.btnAdd.Appearance = appearance7;
            this.btnAdd.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            appearance8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAdd.HotTrackAppearance = appearance8;
            this.btnAdd.Location = new System.Drawing.Point(420, 28);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(20, 20);
            this.btnAdd.TabIndex = 19;
            this.btnAdd.UseAppStyling = false;
            this.btnAdd.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.btnAdd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnAdd.Visible = false;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblInfo.Location = new System.Drawing.Point(4, 30);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(195, 13);
            this.lblInfo.TabIndex = 17;
            this.lblInfo.Text = "создан #; изменен #; использован #";
            // 
            // NavigatorListInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.backPanel);
            this.MinimumSize = new System.Drawing.Size(500, 45);
            this.Name = "NavigatorListInfoControl";
            this.Size = new System.Drawing.Size(500, 54);
            this.backPanel.ClientArea.ResumeLayout(false);
            this.backPanel.ClientArea.PerformLayout();
            this.backPanel.ResumeLayout(false);
            this.infoPanel.ResumeLayout(false);
            this.infoPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraPanel backPanel;
        private Infragistics.Win.Misc.UltraButton btnOptions;
        private Infragistics.Win.Misc.UltraButton btnRemove;
        private Infragistics.Win.Misc.UltraButton btnAdd;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.ToolTip toolTipInfo;
        private System.Windows.Forms.TableLayoutPanel infoPanel;
        private System.Windows.Forms.Label lblCount;
        private Infragistics.Win.Misc.UltraLabel lblName;
    }
}
