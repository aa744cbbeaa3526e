namespace LorreNor.Navigator
{
    partial class NavigatorControl
    {
        #region Field

        private TemplatesController templatesController;
        private DataPresentationController presentationController;
        private ConditionsEditorController conditionsController;

        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripSeparator tsSeparator1;
        private System.Windows.Forms.ToolStripButton btnView;
        private System.Windows.Forms.ToolStripButton btnFilter;
        private System.Windows.Forms.ToolStripButton btnUserList;
        private System.Windows.Forms.ToolStripSeparator tsSeparator2;
        private System.Windows.Forms.ToolStripButton btnFilterSave;
        private System.Windows.Forms.ToolStripButton btnFilterLoad;
        private System.Windows.Forms.ToolStripButton btnListNew;
        private System.Windows.Forms.ToolStripDropDownButton btnListSort;
        private System.Windows.Forms.ToolStrip tsControlPanel;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager;
        private System.Windows.Forms.ToolStripSplitButton btnViewStyle;
        private System.Windows.Forms.ToolStripButton btnExport;
        private TemplatesController dataController;
        private System.Windows.Forms.ToolStripSplitButton btnFilterClear;
        private System.Windows.Forms.ToolStripSeparator tsSeparator3;
        private System.Windows.Forms.ToolStrip statusStrip;
        private System.Windows.Forms.ToolStripLabel lblRowsCount;
        private System.Windows.Forms.ToolStripLabel lblVisibleRowsCount;
        private System.Windows.Forms.ToolStripLabel lblSelectedRowsCount;
        private System.Windows.Forms.ToolStripLabel lblFilteredRowsCount;
        private System.Windows.Forms.ToolStripLabel lblLastUpdate;
        private System.Windows.Forms.SplitContainer splitContainer;
        private NavigatorListInfoPanel listInfoPanel;
        private System.Windows.Forms.Splitter splitterCategoryInfo;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar categoryInfoPanel;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl1;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl2;
        private System.Windows.Forms.ToolStripButton btnCategoryInfo;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridData;
        private System.Windows.Forms.TableLayoutPanel tlpHeadline;
        private System.Windows.Forms.Panel conditionsPanel;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridConditions;
        private System.Windows.Forms.ToolStrip tsConditionPlans;
        private System.Windows.Forms.ToolStripButton btnTechInfo;

        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Methods

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance81 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigatorControl));
            this.ultraExplorerBarContainerControl1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.ultraExplorerBarContainerControl2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.tsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsControlPanel = new System.Windows.Forms.ToolStrip();
            this.tsSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.statusStrip = new System.Windows.Forms.ToolStrip();
            this.lblRowsCount = new System.Windows.Forms.ToolStripLabel();
            this.lblLastUpdate = new System.Windows.Forms.ToolStripLabel();
            this.categoryInfoPanel = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
            this.splitterCategoryInfo = new System.Windows.Forms.Splitter();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.conditionsPanel = new System.Windows.Forms.Panel();
            this.gridConditions = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.tsConditionPlans = new System.Windows.Forms.ToolStrip();
            this.gridData = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.tlpHeadline = new System.Windows.Forms.TableLayoutPanel();
            this.listInfoPanel = new LorreNor.Navigator.NavigatorListInfoPanel();
            this.templatesController = new LorreNor.Navigator.TemplatesController();
            this.presentationController = new LorreNor.Navigator.DataPresentationController();
            this.conditionsController = new LorreNor.Navigator.ConditionsEditorController();
            this.dataController = new LorreNor.Navigator.TemplatesController();
            this.lblVisibleRowsCount = new System.Windows.Forms.ToolStripLabel();
            this.lblSelectedRowsCount = new System.Windows.Forms.ToolStripLabel();
            this.lblFilteredRowsCount = new System.Windows.Forms.ToolStripLabel();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.btnCategoryInfo = new System.Windows.Forms.ToolStripButton();
            this.btnView = new System.Windows.Forms.ToolStripButton();
            this.btnFilter = new System.Windows.Forms.ToolStripButton();
            this.btnUserList = new System.Windows.Forms.ToolStripButton();
            this.btnFilterClear = new System.Windows.Forms.ToolStripSplitButton();
            this.btnFilterSave = new System.Windows.Forms.ToolStripButton();
            this.btnFilterLoad = new System.Windows.Forms.ToolStripButton();
            this.btnListNew = new System.Windows.Forms.ToolStripButton();
            this.btnListSort = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnViewStyle = new System.Windows.Forms.ToolStripSplitButton();
            this.btnTechInfo = new System.Windows.Forms.ToolStripButton();
            this.tsControlPanel.SuspendLayout();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.categoryInfoPanel)).BeginInit();
            this.categoryInfoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.conditionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridConditions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraExplorerBarContainerControl1
            // 
            this.ultraExplorerBarContainerControl1.Location = new System.Drawing.Point(27, 42);
            this.ultraExplorerBarContainerControl1.Name = "ultraExplorerBarContainerControl1";
            this.ultraExplorerBarContainerControl1.Size = new System.Drawing.Size(501, 0);
            this.ultraExplorerBarContainerControl1.TabIndex = 0;
            this.ultraExplorerBarContainerControl1.Visible = false;
            // 
            // ultraExplorerBarContainerControl2
            // 
            this.ultraExplorerBarContainerControl2.Location = new System.Drawing.Point(28, 73);
            this.ultraExplorerBarContainerControl2.Name = "ultraExplorerBarContainerControl2";
            this.ultraExplorerBarContainerControl2.Size = new System.Drawing.Size(196, 150);
            this.ultraExplorerBarContainerControl2.TabIndex = 1;
            // 
            // tsSeparator1
            // 
            this.tsSeparator1.Name = "tsSeparator1";
            this.tsSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsSeparator2
            // 
            this.tsSeparator2.Name = "tsSeparator2";
            this.tsSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsControlPanel
            // 
            this.tsControlPanel.BackColor = System.Drawing.Color.Transparent;
            this.tsControlPanel.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsControlPanel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRefresh,
            this.btnExport,
            this.btnCategoryInfo,
            this.tsSeparator1,
            this.btnView,
            this.btnFilter,
            this.btnUserList,
            this.tsSeparator2,
            this.btnFilterClear,
            this.btnFilterSave,
            this.btnFilterLoad,
            this.tsSeparator3,
            this.btnListNew,
            this.btnListSort,
            this.btnViewStyle,
            this.btnTechInfo});
            this.tsControlPanel.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tsControlPanel.Location = new System.Drawing.Point(0, 0);
            this.tsControlPanel.Name = "tsControlPanel";
            this.tsControlPanel.ShowItemToolTips = false;
            this.tsControlPanel.Size = new System.Drawing.Size(800, 25);
            this.tsControlPanel.TabIndex = 29;
            this.tsControlPanel.Text = "toolStrip1";
            // 
            // tsSeparator3
            // 
            this.tsSeparator3.Name = "tsSeparator3";
            this.tsSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolTipManager
            // 
            this.toolTipManager.AutoPopDelay = 7000;
            this.toolTipManager.ContainingControl = this;
            this.toolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
            this.toolTipManager.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
            this.toolTipManager.ToolTipTextStyle = Infragistics.Win.ToolTipTextStyle.Formatted;
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblRowsCount,
            this.lblVisibleRowsCount,
            this.lblSelectedRowsCount,
            this.lblFilteredRowsCount,
            this.lblLastUpdate});
            this.statusStrip.Location = new System.Drawing.Point(0, 575);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.ShowItemToolTips = false;
            this.statusStrip.Size = new System.Drawing.Size(800, 25);
            this.statusStrip.TabIndex = 36;
            this.statusStrip.Text = "toolStrip1";
            // 
            // lblRowsCount
            // 
            this.lblRowsCount.Name = "lblRowsCount";
            this.lblRowsCount.Size = new System.Drawing.Size(97, 22);
            this.lblRowsCount.Text = "Всего записей: 0";
            // 
            // lblLastUpdate
            // 
            this.lblLastUpdate.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.lblLastUpdate.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblLastUpdate.Name = "lblLastUpdate";
            this.lblLastUpdate.Size = new System.Drawing.Size(146, 22);
            this.lblLastUpdate.Text = "Последнее обновление в";
            // 
            // categoryInfoPanel
            // 
            appearance81.BackColor = System.Drawing.SystemColors.Window;
            appearance81.BorderColor = System.Drawing.Color.Silver;
            this.categoryInfoPanel.Appearance = appearance81;
            this.categoryInfoPanel.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.categoryInfoPanel.Controls.Add(this.ultraExplorerBarContainerControl1);
            this.categoryInfoPanel.Controls.Add(this.ultraExplorerBarContainerControl2);
            this.categoryInfoPanel.Dock = System.Windows.Forms.DockStyle.Right;
            ultraExplorerBarGroup1.Container = this.ultraExplorerBarContainerControl1;
            ultraExplorerBarGroup1.Expanded = false;
            ultraExplorerBarGroup1.Settings.ContainerHeight = 175;
            ultraExplorerBarGroup1.Text = "New Group";
            ultraExplorerBarGroup2.Container = this.ultraExplorerBarContainerControl2;
            ultraExplorerBarGroup2.Text = "New Group";
            this.categoryInfoPanel.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1,
            ultraExplorerBarGroup2});
            appearance79.BackColor = System.Drawing.Color.Transparent;
            appearance79.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance79.BorderColor = System.Drawing.Color.Transparent;
            appearance79.Cursor = System.Windows.Forms.Cursors.Default;
            appearance79.FontData.BoldAsString = "False";
            this.categoryInfoPanel.GroupSettings.AppearancesSmall.HeaderAppearance = appearance79;
            this.categoryInfoPanel.GroupSettings.HeaderVisible = Infragistics.Win.DefaultableBoolean.True;
            this.categoryInfoPanel.GroupSettings.HotTracking = Infragistics.Win.DefaultableBoolean.False;
            this.categoryInfoPanel.GroupSettings.ItemAreaInnerMargins.Left = 10;
            this.categoryInfoPanel.GroupSettings.ShowExpansionIndicator = Infragistics.Win.DefaultableBoolean.False;
            this.categoryInfoPanel.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            this.categoryInfoPanel.GroupSpacing = 5;
            this.categoryInfoPanel.Location = new System.Drawing.Point(558, 25);
            this.categoryInfoPanel.Name = "categoryInfoPanel";
            this.categoryInfoPanel.Size = new System.Drawing.Size(242, 550);
            this.categoryInfoPanel.TabIndex = 40;
            this.categoryInfoPanel.UseAppStyling = false;
            this.categoryInfoPanel.UseLargeGroupHeaderImages = Infragistics.Win.DefaultableBoolean.False;
            this.categoryInfoPanel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.categoryInfoPanel.ViewStyle = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarViewStyle.Office2007;
            // 
            // splitterCategoryInfo
            // 
            this.splitterCategoryInfo.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterCategoryInfo.Location = new System.Drawing.Point(553, 25);
            this.splitterCategoryInfo.Name = "splitterCategoryInfo";
            this.splitterCategoryInfo.Size = new System.Drawing.Size(5, 550);
            this.splitterCategoryInfo.TabIndex = 41;
            this.splitterCategoryInfo.TabStop = false;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.conditionsPanel);
            this.splitContainer.Panel1.Controls.Add(this.listInfoPanel);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.gridData);
            this.splitContainer.Panel2.Controls.Add(this.tlpHeadline);
            this.splitContainer.Size = new System.Drawing.Size(553, 550);
            this.splitContainer.SplitterDistance = 261;
            this.splitContainer.SplitterWidth = 6;
            this.splitContainer.TabIndex = 42;
            // 
            // conditionsPanel
            // 
            this.conditionsPanel.Controls.Add(this.gridConditions);
            this.conditionsPanel.Controls.Add(this.tsConditionPlans);
            this.conditionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.conditionsPanel.Location = new System.Drawing.Point(0, 0);
            this.conditionsPanel.Name = "conditionsPanel";
            this.conditionsPanel.Size = new System.Drawing.Size(553, 261);
            this.conditionsPanel.TabIndex = 31;
            // 
            // gridConditions
            // 
            this.gridConditions.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridConditions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridConditions.Location = new System.Drawing.Point(0, 0);
            this.gridConditions.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.gridConditions.Name = "gridConditions";
            this.gridConditions.Size = new System.Drawing.Size(553, 261);
            this.gridConditions.TabIndex = 34;
            // 
            // tsConditionPlans
            // 
            this.tsConditionPlans.BackColor = System.Drawing.Color.White;
            this.tsConditionPlans.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsConditionPlans.Location = new System.Drawing.Point(0, 0);
            this.tsConditionPlans.MinimumSize = new System.Drawing.Size(0, 32);
            this.tsConditionPlans.Name = "tsConditionPlans";
            this.tsConditionPlans.Size = new System.Drawing.Size(553, 32);
            this.tsConditionPlans.TabIndex = 33;
            this.tsConditionPlans.Visible = false;
            // 
            // gridData
            // 
            this.gridData.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridData.Location = new System.Drawing.Point(0, 20);
            this.gridData.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.gridData.Name = "gridData";
            this.gridData.Size = new System.Drawing.Size(553, 263);
            this.gridData.TabIndex = 34;
            // 
            // tlpHeadline
            // 
            this.tlpHeadline.AutoSize = true;
            this.tlpHeadline.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpHeadline.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.tlpHeadline.ColumnCount = 2;
            this.tlpHeadline.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeadline.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeadline.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpHeadline.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpHeadline.Location = new System.Drawing.Point(0, 0);
            this.tlpHeadline.Name = "tlpHeadline";
            this.tlpHeadline.RowCount = 1;
            this.tlpHeadline.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpHeadline.Size = new System.Drawing.Size(553, 20);
            this.tlpHeadline.TabIndex = 33;
            this.tlpHeadline.Visible = false;
            // 
            // listInfoPanel
            // 
            this.listInfoPanel.AutoSize = true;
            this.listInfoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listInfoPanel.Location = new System.Drawing.Point(0, 0);
            this.listInfoPanel.Name = "listInfoPanel";
            this.listInfoPanel.Size = new System.Drawing.Size(553, 261);
            this.listInfoPanel.TabIndex = 29;
            // 
            // lblVisibleRowsCount
            // 
            this.lblVisibleRowsCount.Image = global::LorreNor.Navigator.Properties.Resources.imgTableHiddenRows;
            this.lblVisibleRowsCount.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.lblVisibleRowsCount.Name = "lblVisibleRowsCount";
            this.lblVisibleRowsCount.Size = new System.Drawing.Size(16, 22);
            // 
            // lblSelectedRowsCount
            // 
            this.lblSelectedRowsCount.Image = global::LorreNor.Navigator.Properties.Resources.imgCheckBox;
            this.lblSelectedRowsCount.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.lblSelectedRowsCount.Name = "lblSelectedRowsCount";
            this.lblSelectedRowsCount.Size = new System.Drawing.Size(16, 22);
            // 
            // lblFilteredRowsCount
            // 
            this.lblFilteredRowsCount.Image = global::LorreNor.Navigator.Properties.Resources.imgFilter_16_5;
            this.lblFilteredRowsCount.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.lblFilteredRowsCount.Name = "lblFilteredRowsCount";
            this.lblFilteredRowsCount.Size = new System.Drawing.Size(16, 22);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = global::LorreNor.Navigator.Properties.Resources.imgRefresh_16_1;
            this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(81, 22);
            this.btnRefresh.Text = "Обновить";
            this.btnRefresh.ToolTipText = "Обновить данные";
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExport.Image = global::LorreNor.Navigator.Properties.Resources.imgTableExport;
            this.btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(23, 22);
            // 
            // btnCategoryInfo
            // 
            this.btnCategoryInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCategoryInfo.Image = global::LorreNor.Navigator.Properties.Resources.imgInfo;
            this.btnCategoryInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCategoryInfo.Name = "btnCategoryInfo";
            this.btnCategoryInfo.Size = new System.Drawing.Size(23, 22);
            this.btnCategoryInfo.ToolTipText = "Показать/скрыть информацию по индикаторам";
            // 
            // btnView
            // 
            this.btnView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnView.Image = ((System.Drawing.Image)(resources.GetObject("btnView.Image")));
            this.btnView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(23, 22);
            this.btnView.Text = "Просмотр";
            this.btnView.ToolTipText = "Скрыть панель управления и перейти к просмотру данных";
            // 
            // btnFilter
            // 
            this.btnFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFilter.Image = global::LorreNor.Navigator.Properties.Resources.imgFilter_16_1;
            this.btnFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new System.Drawing.Size(23, 22);
            this.btnFilter.Text = "Фильтр";
            this.btnFilter.ToolTipText = "Показать редактор условий";
            // 
            // btnUserList
            // 
            this.btnUserList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnUserList.Image = global::LorreNor.Navigator.Properties.Resources.imgPaperPin;
            this.btnUserList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUserList.Name = "btnUserList";
            this.btnUserList.Size = new System.Drawing.Size(23, 22);
            this.btnUserList.Text = "Списки";
            this.btnUserList.ToolTipText = "Показать панель управления списками";
            // 
            // btnFilterClear
            // 
            this.btnFilterClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFilterClear.Image = global::LorreNor.Navigator.Properties.Resources.imgClear_16;
            this.btnFilterClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFilterClear.Name = "btnFilterClear";
            this.btnFilterClear.Size = new System.Drawing.Size(32, 22);
            this.btnFilterClear.Text = "Сбросить";
            // 
            // btnFilterSave
            // 
            this.btnFilterSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFilterSave.Image = global::LorreNor.Navigator.Properties.Resources.imgDisk_16;
            this.btnFilterSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFilterSave.Name = "btnFilterSave";
            this.btnFilterSave.Size = new System.Drawing.Size(23, 22);
            this.btnFilterSave.Text = "Сохранить";
            // 
            // btnFilterLoad
            // 
            this.btnFilterLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFilterLoad.Image = global::LorreNor.Navigator.Properties.Resources.imgFolder_16;
            this.btnFilterLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFilterLoad.Name = "btnFilterLoad";
            this.btnFilterLoad.Size = new System.Drawing.Size(23, 22);
            this.btnFilterLoad.Text = "Загрузить";
            // 
            // btnListNew
            // 
            this.btnListNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnListNew.Image = global::LorreNor.Navigator.Properties.Resources.imgListNew;
            this.btnListNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnListNew.Name = "btnListNew";
            this.btnListNew.Size = new System.Drawing.Size(23, 22);
            this.btnListNew.Text = "Создать";
            // 
            // btnListSort
            // 
            this.btnListSort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnListSort.Image = global::LorreNor.Navigator.Properties.Resources.imgList_16;
            this.btnListSort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnListSort.Name = "btnListSort";
            this.btnListSort.Size = new System.Drawing.Size(29, 22);
            this.btnListSort.Text = "Упорядочить";
            // 
            // btnViewStyle
            // 
            this.btnViewStyle.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnViewStyle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnViewStyle.Image = ((System.Drawing.Image)(resources.GetObject("btnViewStyle.Image")));
            this.btnViewStyle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnViewStyle.Name = "btnViewStyle";
            this.btnViewStyle.Size = new System.Drawing.Size(32, 22);
            this.btnViewStyle.Text = "Вид";
            // 
            // btnTechInfo
            // 
            this.btnTechInfo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnTechInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTechInfo.Image = global::LorreNor.Navigator.Properties.Resources.tech_info;
            this.btnTechInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTechInfo.Name = "btnTechInfo";
            this.btnTechInfo.Size = new System.Drawing.Size(23, 22);
            this.btnTechInfo.Text = "Техническая информация";
            // 
            // NavigatorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.splitterCategoryInfo);
            this.Controls.Add(this.categoryInfoPanel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.tsControlPanel);
            this.Name = "NavigatorControl";
            this.Size = new System.Drawing.Size(800, 600);
            this.tsControlPanel.ResumeLayout(false);
            this.tsControlPanel.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.categoryInfoPanel)).EndInit();
            this.categoryInfoPanel.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.conditionsPanel.ResumeLayout(false);
            this.conditionsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridConditions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
