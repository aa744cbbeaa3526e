namespace LorreNor.Uc.Infrastructure.Layout.UI.About
{
    partial class AboutInfoPanel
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
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance88 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Value");
            Infragistics.Win.Appearance appearance89 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance90 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance91 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance92 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance93 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance94 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance95 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance96 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance97 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance98 = new Infragistics.Win.Appearance();
            this.grdAbout = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnCopyToClipboard = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grdAbout)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdAbout
            // 
            this.grdAbout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            appearance88.BackColor = System.Drawing.SystemColors.Window;
            appearance88.BorderColor = System.Drawing.SystemColors.Control;
            this.grdAbout.DisplayLayout.Appearance = appearance88;
            this.grdAbout.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridBand1.ColHeadersVisible = false;
            ultraGridColumn1.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 121;
            ultraGridColumn2.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            ultraGridColumn2.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 123;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2});
            this.grdAbout.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.grdAbout.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdAbout.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.grdAbout.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.AllRowAreas;
            appearance89.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance89.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance89.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance89.BorderColor = System.Drawing.SystemColors.Window;
            this.grdAbout.DisplayLayout.GroupByBox.Appearance = appearance89;
            appearance90.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdAbout.DisplayLayout.GroupByBox.BandLabelAppearance = appearance90;
            this.grdAbout.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdAbout.DisplayLayout.GroupByBox.Hidden = true;
            appearance91.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance91.BackColor2 = System.Drawing.SystemColors.Control;
            appearance91.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop50;
            appearance91.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdAbout.DisplayLayout.GroupByBox.PromptAppearance = appearance91;
            this.grdAbout.DisplayLayout.MaxColScrollRegions = 1;
            this.grdAbout.DisplayLayout.MaxRowScrollRegions = 1;
            this.grdAbout.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.grdAbout.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.WithinBand;
            this.grdAbout.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            this.grdAbout.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdAbout.DisplayLayout.Override.AllowRowLayoutCellSizing = Infragistics.Win.UltraWinGrid.RowLayoutSizing.Cell;
            this.grdAbout.DisplayLayout.Override.AllowRowLayoutCellSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.Cell;
            this.grdAbout.DisplayLayout.Override.AllowRowLayoutLabelSizing = Infragistics.Win.UltraWinGrid.RowLayoutSizing.Cell;
            this.grdAbout.DisplayLayout.Override.AllowRowLayoutLabelSpanSizing = Infragistics.Win.Layout.GridBagLayoutAllowSpanSizing.Cell;
            this.grdAbout.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdAbout.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance92.BackColor = System.Drawing.SystemColors.Window;
            this.grdAbout.DisplayLayout.Override.CardAreaAppearance = appearance92;
            appearance93.BorderColor = System.Drawing.Color.Silver;
            appearance93.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdAbout.DisplayLayout.Override.CellAppearance = appearance93;
            this.grdAbout.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.grdAbout.DisplayLayout.Override.CellPadding = 0;
            this.grdAbout.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.SmartFixedWidth;
            this.grdAbout.DisplayLayout.Override.ExpansionIndicator = Infragistics.Win.UltraWinGrid.ShowExpansionIndicator.Never;
            appearance94.BackColor = System.Drawing.SystemColors.Control;
            appearance94.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance94.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance94.BackGradientStyle = Infragistics.Win.GradientStyle.GlassBottom50;
            appearance94.BorderColor = System.Drawing.SystemColors.Window;
            this.grdAbout.DisplayLayout.Override.GroupByRowAppearance = appearance94;
            appearance95.BackColor = System.Drawing.SystemColors.Window;
            appearance95.BorderColor = System.Drawing.Color.Silver;
            appearance95.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdAbout.DisplayLayout.Override.RowAppearance = appearance95;
            appearance96.BackColor = System.Drawing.SystemColors.Window;
            this.grdAbout.DisplayLayout.Override.RowSelectorAppearance = appearance96;
            this.grdAbout.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdAbout.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            this.grdAbout.DisplayLayout.Override.RowSizingArea = Infragistics.Win.UltraWinGrid.RowSizingArea.EntireRow;
            this.grdAbout.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance97.BackColor = System.Drawing.SystemColors.Window;
            this.grdAbout.DisplayLayout.Override.TemplateAddRowAppearance = appearance97;
            this.grdAbout.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdAbout.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdAbout.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdAbout.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.grdAbout.Location = new System.Drawing.Point(118, 228);
            this.grdAbout.Name = "grdAbout";
            this.grdAbout.Size = new System.Drawing.Size(85, 41);
            this.grdAbout.TabIndex = 0;
            this.grdAbout.UseAppStyling = false;
            // 
            // btnCopyToClipboard
            // 
            this.btnCopyToClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            appearance98.Image = global::LorreNor.CorLib.Uc.Properties.Resources.imgCopy;
            appearance98.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance98.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.btnCopyToClipboard.Appearance = appearance98;
            this.btnCopyToClipboard.Location = new System.Drawing.Point(3, 264);
            this.btnCopyToClipboard.Name = "btnCopyToClipboard";
            this.btnCopyToClipboard.Size = new System.Drawing.Size(33, 30);
            this.btnCopyToClipboard.TabIndex = 1;
            this.btnCopyToClipboard.Click += new System.EventHandler(this.BtnCopyToClipboardClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(276, 264);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(121, 30);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Закрыть";
            this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Location = new System.Drawing.Point(3, 3);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(393, 253);
            this.tabControl.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(385, 227);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Версия";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.grdAbout);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(385, 227);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Изменения";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // AboutInfoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCopyToClipboard);
            this.Name = "AboutInfoPanel";
            this.Size = new System.Drawing.Size(400, 300);
            this.VisibleChanged += new System.EventHandler(this.AboutInfoPanelVisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.grdAbout)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraGrid grdAbout;
        private Infragistics.Win.Misc.UltraButton btnCopyToClipboard;
        private Infragistics.Win.Misc.UltraButton btnOk;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    }
}
