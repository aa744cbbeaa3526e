using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using System.Xml.Schema;
using System.Drawing;

namespace Ixrivo.Lorrara.Rmo.VxEditForms
{
    public class M70001 : VxEditForm
    {
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl8;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl9;
        private VxListZayavitelM vxListZayavitelM1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl11;
        private Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecord vxEditRecord1;
        private Ixrivo.Lorrara.Csr.VxEditControls16.VxEditFIO vxEditFIO1;
        private Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString vxEditString9;
        private Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask vxEditStringMask3;
        private Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask vxEditStringMask4;
        private VxEditULFullRmo vxEditULFullRmo1;
        private Ixrivo.Lorrara.Rmo.VxEditForms.FormList.M70001Benefic m70001Benefic1;
        private Ixrivo.Lorrara.Rmo.VxEditForms.FormList.M70001AdrSelf m70001AdrSelf1;
        private Ixrivo.Lorrara.Rmo.VxEditForms.FormList.M70001Operator m70001Operator1;
        private System.Windows.Forms.Label label1;

        public M70001()
        {
            InitializeComponent();
        }

        private void tabControl_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
        }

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
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook4 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.m70001Benefic1 = new Ixrivo.Lorrara.Rmo.VxEditForms.FormList.M70001Benefic();
            this.label1 = new System.Windows.Forms.Label();
            this.ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.m70001AdrSelf1 = new Ixrivo.Lorrara.Rmo.VxEditForms.FormList.M70001AdrSelf();
            this.ultraTabPageControl11 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.m70001Operator1 = new Ixrivo.Lorrara.Rmo.VxEditForms.FormList.M70001Operator();
            this.ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.vxListZayavitelM1 = new Ixrivo.Lorrara.Rmo.VxEditForms.VxListZayavitelM();
            this.vxEditRecord1 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecord();
            this.vxEditFIO1 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditFIO();
            this.vxEditString9 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.vxEditStringMask3 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask();
            this.vxEditStringMask4 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask();
            this.vxEditULFullRmo1 = new Ixrivo.Lorrara.Rmo.VxEditForms.VxEditULFullRmo();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.vxEditMainList.Panel.ClientArea.SuspendLayout();
            this.vxEditMainList.Panel.SuspendLayout();
            this.vxEditMainList.SuspendLayout();
            this.ultraTabPageControl7.SuspendLayout();
            this.m70001Benefic1.Panel.SuspendLayout();
            this.m70001Benefic1.SuspendLayout();
            this.ultraTabPageControl8.SuspendLayout();
            this.m70001AdrSelf1.Panel.SuspendLayout();
            this.m70001AdrSelf1.SuspendLayout();
            this.ultraTabPageControl11.SuspendLayout();
            this.m70001Operator1.Panel.SuspendLayout();
            this.m70001Operator1.SuspendLayout();
            this.ultraTabPageControl9.SuspendLayout();
            this.vxListZayavitelM1.Panel.SuspendLayout();
            this.vxListZayavitelM1.SuspendLayout();
            this.vxEditRecord1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.ultraTabPageControl7);
            this.tabControl.Controls.Add(this.ultraTabPageControl8);
            this.tabControl.Controls.Add(this.ultraTabPageControl9);
            this.tabControl.Controls.Add(this.ultraTabPageControl11);
            this.tabControl.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.tabControl.Size = new System.Drawing.Size(1176, 1006);
            this.tabControl.TabLayoutStyle = Infragistics.Win.UltraWinTabs.TabLayoutStyle.MultiRowAutoSize;
            this.tabControl.TabPageMargins.ForceSerialization = true;
            appearance1.FontData.BoldAsString = "False";
            ultraTab1.Appearance = appearance1;
            ultraTab1.TabPage = this.ultraTabPageControl7;
            ultraTab1.Text = "Бенефициары";
            appearance2.FontData.BoldAsString = "False";
            ultraTab2.Appearance = appearance2;
            ultraTab2.TabPage = this.ultraTabPageControl8;
            ultraTab2.Text = "Адреса без оператора";
            appearance3.FontData.BoldAsString = "False";
            ultraTab3.Appearance = appearance3;
            ultraTab3.TabPage = this.ultraTabPageControl11;
            ultraTab3.Text = "Адреса с оператором";
            appearance4.FontData.BoldAsString = "False";
            ultraTab4.Appearance = appearance4;
            ultraTab4.TabPage = this.ultraTabPageControl9;
            ultraTab4.Text = "Заявитель";
            this.tabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4});
            this.tabControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tabControl_SelectedTabChanged);
            this.tabControl.Controls.SetChildIndex(this.ultraTabPageControl11, 0);
            this.tabControl.Controls.SetChildIndex(this.ultraTabPageControl9, 0);
            this.tabControl.Controls.SetChildIndex(this.ultraTabPageControl8, 0);
            this.tabControl.Controls.SetChildIndex(this.ultraTabPageControl7, 0);
            // 
            // vxEditMainList
            // 
            this.vxEditMainList.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.vxEditMainList.CSRCaption = "Заявление о внесении в реестр сведений о лице, \r\nосуществляющем майнинг цифровой валюты";
            this.vxEditMainList.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            // 
            // vxEditMainList.Panel.ClientArea
            // 
            this.vxEditMainList.Panel.ClientArea.Controls.Add(this.vxEditRecord1);
            this.vxEditMainList.Panel.ClientArea.Controls.Add(this.vxEditULFullRmo1);
            this.vxEditMainList.Panel.Location = new System.Drawing.Point(0, 64);
            this.vxEditMainList.Panel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.vxEditMainList.Panel.Size = new System.Drawing.Size(1172, 915);
            this.vxEditMainList.Size = new System.Drawing.Size(1172, 979);
            this.vxEditMainList.VxForm = "Форма M70001";
            this.vxEditMainList.VxInfo = "";
            this.vxEditMainList.VxList = "";
            // 
            // ultraTabPageControl7
            // 
            this.ultraTabPageControl7.Controls.Add(this.m70001Benefic1);
            this.ultraTabPageControl7.Controls.Add(this.label1);
            this.ultraTabPageControl7.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl7.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            this.ultraTabPageControl7.Size = new System.Drawing.Size(1172, 979);
            // 
            // m70001Benefic1
            // 
            this.m70001Benefic1.BackColor = System.Drawing.Color.DarkGray;
            this.m70001Benefic1.CanBeEmpty = true;
            this.m70001Benefic1.CaptionPointStart = 0;
            this.m70001Benefic1.CSRAutoIncrementField = "Num";
            this.m70001Benefic1.CSRCaption = "Сведения о бенефициаре";
            this.m70001Benefic1.CSRisAutoDock = true;
            this.m70001Benefic1.CSRisEnabledButton = true;
            this.m70001Benefic1.CSRReadOnly = false;
            this.m70001Benefic1.CSRRecordFilterByParent = false;
            this.m70001Benefic1.CSRRecordFilterByParent2 = false;
            this.m70001Benefic1.CSRRecordFilterField = "";
            this.m70001Benefic1.CSRRecordFilterField2 = "";
            this.m70001Benefic1.CSRRecordFilterValue1 = ((long)(0));
            this.m70001Benefic1.CSRRecordFilterValue2 = null;
            this.m70001Benefic1.CSRRecordName = "FL";
            this.m70001Benefic1.CSRRecordType = "";
            this.m70001Benefic1.CSRScipGVxod = false;
            this.m70001Benefic1.CSRSkipValidate = false;
            this.m70001Benefic1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m70001Benefic1.Location = new System.Drawing.Point(0, 0);
            this.m70001Benefic1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.m70001Benefic1.MaxListCount = 0;
            this.m70001Benefic1.Name = "m70001Benefic1";
            this.m70001Benefic1.NeedBirthday = true;
            this.m70001Benefic1.NeedCitizen = true;
            this.m70001Benefic1.NeedDUL = true;
            this.m70001Benefic1.NeedFIO = true;
            this.m70001Benefic1.NeedINN = false;
            this.m70001Benefic1.NeedSex = true;
            // 
            // m70001Benefic1.Panel
            // 
            this.m70001Benefic1.Panel.AutoScroll = true;
            this.m70001Benefic1.Panel.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.m70001Benefic1.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m70001Benefic1.Panel.Location = new System.Drawing.Point(0, 132);
            this.m70001Benefic1.Panel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.m70001Benefic1.Panel.Name = "Panel";
            scrollBarLook1.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.m70001Benefic1.Panel.ScrollBarLook = scrollBarLook1;
            this.m70001Benefic1.Panel.Size = new System.Drawing.Size(1172, 847);
            this.m70001Benefic1.Panel.TabIndex = 1;
            this.m70001Benefic1.Panel.Visible = false;
            this.m70001Benefic1.ShowDolgn = false;
            this.m70001Benefic1.ShowIzm = false;
            this.m70001Benefic1.Size = new System.Drawing.Size(1172, 979);
            this.m70001Benefic1.TabIndex = 0;
            this.m70001Benefic1.VxForm = "Форма M70001";
            this.m70001Benefic1.VxInfo = "";
            this.m70001Benefic1.VxList = "Бенефициары";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(25, 25);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(574, 25);
            this.label1.TabIndex = 1;
            this.label1.Text = "Сведения о бенефициарах скрыты после внесения в реестр";
            // 
            // ultraTabPageControl8
            // 
            this.ultraTabPageControl8.Controls.Add(this.m70001AdrSelf1);
            this.ultraTabPageControl8.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl8.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ultraTabPageControl8.Name = "ultraTabPageControl8";
            this.ultraTabPageControl8.Size = new System.Drawing.Size(1172, 979);
            // 
            // m70001AdrSelf1
            // 
            this.m70001AdrSelf1.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.m70001AdrSelf1.CanBeEmpty = true;
            this.m70001AdrSelf1.CaptionPointStart = 0;
            this.m70001AdrSelf1.CSRAutoIncrementField = "Num";
            this.m70001AdrSelf1.CSRCaption = "Адреса расположения технических средств, используемых для целей майнинга в случае,\r\n когда лицо осуществляет майнинг без привлечения оператора майнинговой инфраструктуры";
            this.m70001AdrSelf1.CSRisAutoDock = true;
            this.m70001AdrSelf1.CSRisEnabledButton = true;
            this.m70001AdrSelf1.CSRReadOnly = false;
            this.m70001AdrSelf1.CSRRecordFilterByParent = false;
            this.m70001AdrSelf1.CSRRecordFilterByParent2 = false;
            this.m70001AdrSelf1.CSRRecordFilterField = "";
            this.m70001AdrSelf1.CSRRecordFilterField2 = "";
            this.m70001AdrSelf1.CSRRecordFilterValue1 = ((long)(0));
            this.m70001AdrSelf1.CSRRecordFilterValue2 = null;
            this.m70001AdrSelf1.CSRRecordName = "MiningInfrSobstv";
            this.m70001AdrSelf1.CSRRecordType = "";
            this.m70001AdrSelf1.CSRScipGVxod = false;
            this.m70001AdrSelf1.CSRSkipValidate = false;
            this.m70001AdrSelf1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m70001AdrSelf1.Location = new System.Drawing.Point(0, 0);
            this.m70001AdrSelf1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.m70001AdrSelf1.MaxListCount = 0;
            this.m70001AdrSelf1.Name = "m70001AdrSelf1";
            // 
            // m70001AdrSelf1.Panel
            // 
            this.m70001AdrSelf1.Panel.AutoScroll = true;
            this.m70001AdrSelf1.Panel.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.m70001AdrSelf1.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m70001AdrSelf1.Panel.Location = new System.Drawing.Point(0, 132);
            this.m70001AdrSelf1.Panel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.m70001AdrSelf1.Panel.Name = "Panel";
            scrollBarLook2.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.m70001AdrSelf1.Panel.ScrollBarLook = scrollBarLook2;
            this.m70001AdrSelf1.Panel.Size = new System.Drawing.Size(1172, 847);
            this.m70001AdrSelf1.Panel.TabIndex = 1;
            this.m70001AdrSelf1.Panel.Visible = false;
            this.m70001AdrSelf1.ShowIzm = false;
            this.m70001AdrSelf1.Size = new System.Drawing.Size(1172, 979);
            this.m70001AdrSelf1.TabIndex = 0;
            this.m70001AdrSelf1.VxForm = " Форма M70001";
            this.m70001AdrSelf1.VxInfo = "";
            this.m70001AdrSelf1.VxList = "Адр. Собств";
            // 
            // ultraTabPageControl11
            // 
            this.ultraTabPageControl11.Controls.Add(this.m70001Operator1);
            this.ultraTabPageControl11.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl11.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ultraTabPageControl11.Name = "ultraTabPageControl11";
            this.ultraTabPageControl11.Size = new System.Drawing.Size(1172, 979);
            // 
            // m70001Operator1
            // 
            this.m70001Operator1.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.m70001Operator1.CanBeEmpty = true;
            this.m70001Operator1.CaptionPointStart = 0;
            this.m70001Operator1.CSRAutoIncrementField = "Num";
            this.m70001Operator1.CSRCaption = "Адреса расположения технических средств, используемых для целей майнинга в случае,\r\n когда лицо осуществляет майнинг без привлечения оператора майнинговой инфраструктуры";
            this.m70001Operator1.CSRisAutoDock = true;
            this.m70001Operator1.CSRisEnabledButton = true;
            this.m70001Operator1.CSRReadOnly = false;
            this.m70001Operator1.CSRRecordFilterByParent = false;
            this.m70001Operator1.CSRRecordFilterByParent2 = false;
            this.m70001Operator1.CSRRecordFilterField = "";
            this.m70001Operator1.CSRRecordFilterField2 = "";
            this.m70001Operator1.CSRRecordFilterValue1 = ((long)(0));
            this.m70001Operator1.CSRRecordFilterValue2 = null;
            this.m70001Operator1.CSRRecordName = "Operator";
            this.m70001Operator1.CSRRecordType = "";
            this.m70001Operator1.CSRScipGVxod = false;
            this.m70001Operator1.CSRSkipValidate = false;
            this.m70001Operator1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m70001Operator1.Location = new System.Drawing.Point(0, 0);
            this.m70001Operator1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.m70001Operator1.MaxListCount = 0;
            this.m70001Operator1.Name = "m70001Operator1";
            // 
            // m70001Operator1.Panel
            // 
            this.m70001Operator1.Panel.AutoScroll = true;
            this.m70001Operator1.Panel.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.m70001Operator1.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m70001Operator1.Panel.Location = new System.Drawing.Point(0, 132);
            this.m70001Operator1.Panel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.m70001Operator1.Panel.Name = "Panel";
            scrollBarLook3.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.m70001Operator1.Panel.ScrollBarLook = scrollBarLook3;
            this.m70001Operator1.Panel.Size = new System.Drawing.Size(1172, 847);
            this.m70001Operator1.Panel.TabIndex = 1;
            this.m70001Operator1.Panel.Visible = false;
            this.m70001Operator1.ShowIzm = false;
            this.m70001Operator1.Size = new System.Drawing.Size(1172, 979);
            this.m70001Operator1.TabIndex = 0;
            this.m70001Operator1.VxForm = "Форма M70001";
            this.m70001Operator1.VxInfo = "";
            this.m70001Operator1.VxList = "Оператор";
            // 
            // ultraTabPageControl9
            // 
            this.ultraTabPageControl9.Controls.Add(this.vxListZayavitelM1);
            this.ultraTabPageControl9.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl9.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ultraTabPageControl9.Name = "ultraTabPageControl9";
            this.ultraTabPageControl9.Size = new System.Drawing.Size(1172, 979);
            // 
            // vxListZayavitelM1
            // 
            this.vxListZayavitelM1.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.vxListZayavitelM1.CanBeEmpty = false;
            this.vxListZayavitelM1.CaptionPointStart = 0;
            this.vxListZayavitelM1.CSRAutoIncrementField = "Num";
            this.vxListZayavitelM1.CSRCaption = "Сведения о заявителе";
            this.vxListZayavitelM1.CSRisAutoDock = true;
            this.vxListZayavitelM1.CSRisEnabledButton = true;
            this.vxListZayavitelM1.CSRReadOnly = false;
            this.vxListZayavitelM1.CSRRecordFilterByParent = false;
            this.vxListZayavitelM1.CSRRecordFilterByParent2 = false;
            this.vxListZayavitelM1.CSRRecordFilterField = "";
            this.vxListZayavitelM1.CSRRecordFilterField2 = "";
            this.vxListZayavitelM1.CSRRecordFilterValue1 = ((long)(0));
            this.vxListZayavitelM1.CSRRecordFilterValue2 = null;
            this.vxListZayavitelM1.CSRRecordName = "GOtpr";
            this.vxListZayavitelM1.CSRRecordType = "";
            this.vxListZayavitelM1.CSRScipGVxod = false;
            this.vxListZayavitelM1.CSRSkipValidate = false;
            this.vxListZayavitelM1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vxListZayavitelM1.Location = new System.Drawing.Point(0, 0);
            this.vxListZayavitelM1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.vxListZayavitelM1.MaxListCount = 0;
            this.vxListZayavitelM1.Name = "vxListZayavitelM1";
            // 
            // vxListZayavitelM1.Panel
            // 
            this.vxListZayavitelM1.Panel.AutoScroll = true;
            this.vxListZayavitelM1.Panel.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.vxListZayavitelM1.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vxListZayavitelM1.Panel.Location = new System.Drawing.Point(0, 132);
            this.vxListZayavitelM1.Panel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.vxListZayavitelM1.Panel.Name = "Panel";
            scrollBarLook4.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.vxListZayavitelM1.Panel.ScrollBarLook = scrollBarLook4;
            this.vxListZayavitelM1.Panel.Size = new System.Drawing.Size(1172, 847);
            this.vxListZayavitelM1.Panel.TabIndex = 1;
            this.vxListZayavitelM1.Panel.Visible = false;
            this.vxListZayavitelM1.ShowVid = true;
            this.vxListZayavitelM1.Size = new System.Drawing.Size(1172, 979);
            this.vxListZayavitelM1.TabIndex = 0;
            this.vxListZayavitelM1.VxForm = "Форма M70001";
            this.vxListZayavitelM1.VxInfo = "";
            this.vxListZayavitelM1.VxList = "Заявитель";
            // 
            // vxEditRecord1
            // 
            this.vxEditRecord1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditRecord1.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.vxEditRecord1.BoldChild = false;
            this.vxEditRecord1.CanBeEmpty = true;
            this.vxEditRecord1.Colapsable = true;
            this.vxEditRecord1.Colapsed = false;
            this.vxEditRecord1.Controls.Add(this.vxEditFIO1);
            this.vxEditRecord1.Controls.Add(this.vxEditString9);
            this.vxEditRecord1.Controls.Add(this.vxEditStringMask3);
            this.vxEditRecord1.Controls.Add(this.vxEditStringMask4);
            this.vxEditRecord1.CSRAutoIncrementField = null;
            this.vxEditRecord1.CSRCaption = "Сведения ИП";
            this.vxEditRecord1.CSRCaptionInvisible = false;
            this.vxEditRecord1.CSRCaptionPoint = "2";
            this.vxEditRecord1.CSRCaptionPointSkip = true;
            this.vxEditRecord1.CSRCaptionPointStart = 0;
            this.vxEditRecord1.CSRReadOnly = false;
            this.vxEditRecord1.CSRRecordFilterByParent = false;
            this.vxEditRecord1.CSRRecordFilterByParent2 = false;
            this.vxEditRecord1.CSRRecordFilterField = "";
            this.vxEditRecord1.CSRRecordFilterField2 = "";
            this.vxEditRecord1.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditRecord1.CSRRecordFilterValue2 = null;
            this.vxEditRecord1.CSRRecordName = "IP";
            this.vxEditRecord1.CSRRecordType = "";
            this.vxEditRecord1.CSRScipGVxod = false;
            this.vxEditRecord1.CSRSkipValidate = false;
            this.vxEditRecord1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditRecord1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditRecord1.Location = new System.Drawing.Point(0, 386);
            this.vxEditRecord1.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.vxEditRecord1.Name = "vxEditRecord1";
            this.vxEditRecord1.Size = new System.Drawing.Size(1168, 312);
            this.vxEditRecord1.TabIndex = 7;
            // 
            // vxEditFIO1
            // 
            this.vxEditFIO1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditFIO1.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.vxEditFIO1.BoldChild = false;
            this.vxEditFIO1.CanBeEmpty = false;
            this.vxEditFIO1.Colapsable = false;
            this.vxEditFIO1.Colapsed = false;
            this.vxEditFIO1.CSRAutoIncrementField = null;
            this.vxEditFIO1.CSRCaption = "Фамилия, Имя, Отчество физического лица";
            this.vxEditFIO1.CSRCaptionInvisible = false;
            this.vxEditFIO1.CSRCaptionPoint = "";
            this.vxEditFIO1.CSRCaptionPointSkip = false;
            this.vxEditFIO1.CSRCaptionPointStart = 0;
            this.vxEditFIO1.CSRReadOnly = false;
            this.vxEditFIO1.CSRRecordFilterByParent = false;
            this.vxEditFIO1.CSRRecordFilterByParent2 = false;
            this.vxEditFIO1.CSRRecordFilterField = "";
            this.vxEditFIO1.CSRRecordFilterField2 = "";
            this.vxEditFIO1.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditFIO1.CSRRecordFilterValue2 = null;
            this.vxEditFIO1.CSRRecordName = "";
            this.vxEditFIO1.CSRRecordType = "";
            this.vxEditFIO1.CSRScipGVxod = false;
            this.vxEditFIO1.CSRSkipValidate = false;
            this.vxEditFIO1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditFIO1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditFIO1.Location = new System.Drawing.Point(17, 147);
            this.vxEditFIO1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.vxEditFIO1.Name = "vxEditFIO1";
            this.vxEditFIO1.Size = new System.Drawing.Size(1151, 162);
            this.vxEditFIO1.TabIndex = 11;
            // 
            // vxEditString9
            // 
            this.vxEditString9.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditString9.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.vxEditString9.CanBeEmpty = true;
            this.vxEditString9.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.vxEditString9.CSRCaption = "Адрес электронной почты";
            this.vxEditString9.CSRCaptionInvisible = false;
            this.vxEditString9.CSRCaptionPoint = "";
            this.vxEditString9.CSRReadOnly = false;
            this.vxEditString9.CSRRecordFieldName = "Email";
            this.vxEditString9.CSRRecordFilterByParent = false;
            this.vxEditString9.CSRRecordFilterByParent2 = false;
            this.vxEditString9.CSRRecordFilterField = "";
            this.vxEditString9.CSRRecordFilterField2 = "";
            this.vxEditString9.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditString9.CSRRecordFilterValue2 = null;
            this.vxEditString9.CSRRecordName = "";
            this.vxEditString9.CSRRecordType = "";
            this.vxEditString9.CSRScipGVxod = false;
            this.vxEditString9.CSRSkipValidate = false;
            this.vxEditString9.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditString9.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditString9.Location = new System.Drawing.Point(17, 106);
            this.vxEditString9.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.vxEditString9.MaxLen = 45;
            this.vxEditString9.Name = "vxEditString9";
            this.vxEditString9.Size = new System.Drawing.Size(1151, 41);
            this.vxEditString9.TabIndex = 8;
            // 
            // vxEditStringMask3
            // 
            this.vxEditStringMask3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditStringMask3.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.vxEditStringMask3.CanBeEmpty = false;
            this.vxEditStringMask3.CSRCaption = "ОГРНИП";
            this.vxEditStringMask3.CSRCaptionInvisible = false;
            this.vxEditStringMask3.CSRCaptionPoint = "";
            this.vxEditStringMask3.CSRReadOnly = false;
            this.vxEditStringMask3.CSRRecordFieldName = "OGRNIP";
            this.vxEditStringMask3.CSRRecordFilterByParent = false;
            this.vxEditStringMask3.CSRRecordFilterByParent2 = false;
            this.vxEditStringMask3.CSRRecordFilterField = "";
            this.vxEditStringMask3.CSRRecordFilterField2 = "";
            this.vxEditStringMask3.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditStringMask3.CSRRecordFilterValue2 = null;
            this.vxEditStringMask3.CSRRecordName = "";
            this.vxEditStringMask3.CSRRecordType = null;
            this.vxEditStringMask3.CSRScipGVxod = false;
            this.vxEditStringMask3.CSRSkipValidate = false;
            this.vxEditStringMask3.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditStringMask3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditStringMask3.IncludeLiterals = true;
            this.vxEditStringMask3.InputMask = "nnnnnnnnnnnnnnn";
            this.vxEditStringMask3.Location = new System.Drawing.Point(17, 67);
            this.vxEditStringMask3.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.vxEditStringMask3.Mask = "nnnnnnnnnnnnnnn";
            this.vxEditStringMask3.Name = "vxEditStringMask3";
            this.vxEditStringMask3.Size = new System.Drawing.Size(1151, 39);
            this.vxEditStringMask3.TabIndex = 10;
            this.vxEditStringMask3.TextBoxLeft = 305;
            // 
            // vxEditStringMask4
            // 
            this.vxEditStringMask4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditStringMask4.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.vxEditStringMask4.CanBeEmpty = false;
            this.vxEditStringMask4.CSRCaption = "ИНН";
            this.vxEditStringMask4.CSRCaptionInvisible = false;
            this.vxEditStringMask4.CSRCaptionPoint = "";
            this.vxEditStringMask4.CSRReadOnly = false;
            this.vxEditStringMask4.CSRRecordFieldName = "INN";
            this.vxEditStringMask4.CSRRecordFilterByParent = false;
            this.vxEditStringMask4.CSRRecordFilterByParent2 = false;
            this.vxEditStringMask4.CSRRecordFilterField = "";
            this.vxEditStringMask4.CSRRecordFilterField2 = "";
            this.vxEditStringMask4.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditStringMask4.CSRRecordFilterValue2 = null;
            this.vxEditStringMask4.CSRRecordName = "";
            this.vxEditStringMask4.CSRRecordType = "";
            this.vxEditStringMask4.CSRScipGVxod = false;
            this.vxEditStringMask4.CSRSkipValidate = false;
            this.vxEditStringMask4.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditStringMask4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditStringMask4.IncludeLiterals = true;
            this.vxEditStringMask4.InputMask = "nnnnnnnnnnnn";
            this.vxEditStringMask4.Location = new System.Drawing.Point(17, 28);
            this.vxEditStringMask4.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.vxEditStringMask4.Mask = "nnnnnnnnnnnn";
            this.vxEditStringMask4.Name = "vxEditStringMask4";
            this.vxEditStringMask4.Size = new System.Drawing.Size(1151, 39);
            this.vxEditStringMask4.TabIndex = 9;
            this.vxEditStringMask4.TextBoxLeft = 305;
            // 
            // vxEditULFullRmo1
            // 
            this.vxEditULFullRmo1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditULFullRmo1.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.vxEditULFullRmo1.BoldChild = false;
            this.vxEditULFullRmo1.CanBeEmpty = true;
            this.vxEditULFullRmo1.Colapsable = true;
            this.vxEditULFullRmo1.Colapsed = false;
            this.vxEditULFullRmo1.CSRAutoIncrementField = null;
            this.vxEditULFullRmo1.CSRCaption = "Сведения о юридическом лице";
            this.vxEditULFullRmo1.CSRCaptionInvisible = false;
            this.vxEditULFullRmo1.CSRCaptionPoint = "1";
            this.vxEditULFullRmo1.CSRCaptionPointSkip = true;
            this.vxEditULFullRmo1.CSRCaptionPointStart = 0;
            this.vxEditULFullRmo1.CSRReadOnly = false;
            this.vxEditULFullRmo1.CSRRecordFilterByParent = false;
            this.vxEditULFullRmo1.CSRRecordFilterByParent2 = false;
            this.vxEditULFullRmo1.CSRRecordFilterField = "";
            this.vxEditULFullRmo1.CSRRecordFilterField2 = "";
            this.vxEditULFullRmo1.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditULFullRmo1.CSRRecordFilterValue2 = null;
            this.vxEditULFullRmo1.CSRRecordName = "UL";
            this.vxEditULFullRmo1.CSRRecordType = "";
            this.vxEditULFullRmo1.CSRScipGVxod = false;
            this.vxEditULFullRmo1.CSRSkipValidate = false;
            this.vxEditULFullRmo1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditULFullRmo1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditULFullRmo1.Location = new System.Drawing.Point(0, 0);
            this.vxEditULFullRmo1.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.vxEditULFullRmo1.Name = "vxEditULFullRmo1";
            this.vxEditULFullRmo1.NameCaption = "Полное наименование на русском языке";
            this.vxEditULFullRmo1.NeedINN = true;
            this.vxEditULFullRmo1.NeedOGRN = true;
            this.vxEditULFullRmo1.ShowINN = true;
            this.vxEditULFullRmo1.ShowName = true;
            this.vxEditULFullRmo1.ShowSiteAndDomen = false;
            this.vxEditULFullRmo1.Size = new System.Drawing.Size(1168, 386);
            this.vxEditULFullRmo1.TabIndex = 8;
            // 
            // M70001
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CSRRecordName = "MN";
            this.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.Name = "M70001";
            this.Size = new System.Drawing.Size(1176, 1180);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.vxEditMainList.Panel.ClientArea.ResumeLayout(false);
            this.vxEditMainList.Panel.ResumeLayout(false);
            this.vxEditMainList.ResumeLayout(false);
            this.ultraTabPageControl7.ResumeLayout(false);
            this.ultraTabPageControl7.PerformLayout();
            this.m70001Benefic1.Panel.ResumeLayout(false);
            this.m70001Benefic1.ResumeLayout(false);
            this.ultraTabPageControl8.ResumeLayout(false);
            this.m70001AdrSelf1.Panel.ResumeLayout(false);
            this.m70001AdrSelf1.ResumeLayout(false);
            this.ultraTabPageControl11.ResumeLayout(false);
            this.m70001Operator1.Panel.ResumeLayout(false);
            this.m70001Operator1.ResumeLayout(false);
            this.ultraTabPageControl9.ResumeLayout(false);
            this.vxListZayavitelM1.Panel.ResumeLayout(false);
            this.vxListZayavitelM1.ResumeLayout(false);
            this.vxEditRecord1.ResumeLayout(false);
            this.vxEditRecord1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
