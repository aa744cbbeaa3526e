/*
 * Builds an editor panel, based on VxEditListTable, for records named MiningInf: an address
 * editor, two masked power fields, a PointAttach table holding a supply-point editor, and a hidden
 * block with a status choice of 1, 2 or 3 and a read-only prior description. The constructor
 * creates and places all children through InitializeComponent. ShowIzm shows or hides that block
 * and passes the same flag to the supply-point editor.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Ixrivo.Lorrara.Csr.CommunicationContract;
using Ixrivo.Lorrara.Csr.CsrObjects;
using Ixrivo.Lorrara.Csr.SharedTypes;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using Ixrivo.Lorrara.Csr.CsrValidate;
using Infragistics.Win;

namespace Ixrivo.Lorrara.Rmo.VxEditForms.FormList {
    /// <summary>
    /// АДРЕСА РАСПОЛОЖЕНИЯ ТЕХНИЧЕСКИХ СРЕДСТВ, ИСПОЛЬЗУЕМЫХ ДЛЯ ЦЕЛЕЙ МАЙНИНГА В СЛУЧАЕ,
    /// КОГДА ЛИЦО ОСУЩЕСТВЛЯЕТ МАЙНИНГ БЕЗ ПРИВЛЕЧЕНИЯ ОПЕРАТОРА МАЙНИНГОВОЙ ИНФРАСТРУКТУРЫ
    /// </summary>
    public class M80001Infr : Csr.VxEditControls16.VxEditListTable {

        #region Fields
        private VxEditFIASRmo vxEditFIASRmo3;
        private bool _showIzm;
        private Csr.VxEditControls16.VxEditRecordTable vxEditRecordTable3_1;
        private VxEditTochkaPost vxEditTochkaPost1;
        private Csr.VxEditControls16.VxEditStringMask vxEditStringMask1;
        private Csr.VxEditControls16.VxEditStringMask vxEditStringMask2;
        private Csr.VxEditControls16.VxEditRecord vxEditRecord8;
        private Csr.VxEditControls16.VxEditString vxEditString8;
        private Csr.VxEditControls16.VxEditCase vxEditCase8;

        #endregion

        #region Constructors
        private System.ComponentModel.IContainer components;

        public M80001Infr() {
            InitializeComponent();
        }
        #endregion

        #region Properties

        [ValidatorProperty]
        public bool ShowIzm {
            get {
                return _showIzm;
            }
            set {
                _showIzm = value;
                this.vxEditRecord8.Visible = value;
                this.vxEditTochkaPost1.ShowIzm = value;
                // Re-runs resize handling so the layout accounts for the 142-pixel block that was
                // just shown or hidden.
                OnResize(null);
            }
        }

        #endregion
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// Top-docked children stack with the last one added highest, so vxEditRecord8 sits at y 0
        /// and vxEditStringMask2 at y 924.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            this.vxEditFIASRmo3 = new Ixrivo.Lorrara.Rmo.VxEditForms.FormList.VxEditFIASRmo();
            this.vxEditRecordTable3_1 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecordTable();
            this.vxEditTochkaPost1 = new Ixrivo.Lorrara.Rmo.VxEditForms.FormList.VxEditTochkaPost();
            this.vxEditStringMask1 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask();
            this.vxEditStringMask2 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask();
            this.vxEditRecord8 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecord();
            this.vxEditString8 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.vxEditCase8 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditCase();
            this.pCaption.SuspendLayout();
            this.Panel.ClientArea.SuspendLayout();
            this.pBlock.SuspendLayout();
            this.vxEditRecordTable3_1.SuspendLayout();
            this.vxEditRecord8.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.ItemHeight = 18;
            this.listBox.Margin = new System.Windows.Forms.Padding(12, 9, 12, 9);
            this.listBox.Size = new System.Drawing.Size(970, 112);
            // 
            // bAddList
            // 
            this.bAddList.Location = new System.Drawing.Point(984, 44);
            this.bAddList.Margin = new System.Windows.Forms.Padding(12, 9, 12, 9);
            // 
            // bDeleteList
            // 
            this.bDeleteList.Location = new System.Drawing.Point(984, 90);
            this.bDeleteList.Margin = new System.Windows.Forms.Padding(12, 9, 12, 9);
            // 
            // pCaption
            // 
            this.pCaption.Margin = new System.Windows.Forms.Padding(16, 11, 16, 11);
            this.pCaption.Size = new System.Drawing.Size(1148, 159);
            // 
            // lCaption
            // 
            this.lCaption.Location = new System.Drawing.Point(266, 0);
            this.lCaption.Margin = new System.Windows.Forms.Padding(21, 0, 21, 0);
            this.lCaption.Size = new System.Drawing.Size(687, 44);
            this.lCaption.Text = "Адреса расположения технических средств, используемых для целей майнинга в случае" +
                ",\r\n когда лицо осуществляет майнинг без привлечения оператора майнинговой инфра" +
                "структуры";
            // 
            // Panel.ClientArea
            // 
            this.Panel.ClientArea.Controls.Add(this.vxEditStringMask2);
            this.Panel.ClientArea.Controls.Add(this.vxEditRecordTable3_1);
            this.Panel.ClientArea.Controls.Add(this.vxEditStringMask1);
            this.Panel.ClientArea.Controls.Add(this.vxEditFIASRmo3);
            this.Panel.ClientArea.Controls.Add(this.vxEditRecord8);
            // 
            // pBlock
            // 
            this.pBlock.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
            this.pBlock.Size = new System.Drawing.Size(1148, 1080);
            // 
            // lVxList
            // 
            this.lVxList.Location = new System.Drawing.Point(806, 18);
            this.lVxList.Margin = new System.Windows.Forms.Padding(21, 0, 21, 0);
            this.lVxList.Size = new System.Drawing.Size(341, 22);
            this.lVxList.Text = "Адреса инфр.";
            // 
            // lVxForm
            // 
            this.lVxForm.Location = new System.Drawing.Point(997, 0);
            this.lVxForm.Margin = new System.Windows.Forms.Padding(21, 0, 21, 0);
            this.lVxForm.Size = new System.Drawing.Size(113, 16);
            this.lVxForm.Text = " Форма Р80001";
            // 
            // splitter1
            // 
            this.splitter1.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
            this.splitter1.Size = new System.Drawing.Size(1148, 3);
            // 
            // vxEditFIASRmo3
            // 
            this.vxEditFIASRmo3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditFIASRmo3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditFIASRmo3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.vxEditFIASRmo3.BoldChild = false;
            this.vxEditFIASRmo3.CanBeEmpty = false;
            this.vxEditFIASRmo3.CausesValidation = false;
            this.vxEditFIASRmo3.Colapsable = false;
            this.vxEditFIASRmo3.Colapsed = false;
            this.vxEditFIASRmo3.CSRAutoIncrementField = null;
            this.vxEditFIASRmo3.CSRCaption = "Адрес расположения объекта майнинговой инфраструктуры";
            this.vxEditFIASRmo3.CSRCaptionInvisible = false;
            this.vxEditFIASRmo3.CSRCaptionPoint = "1";
            this.vxEditFIASRmo3.CSRCaptionPointSkip = true;
            this.vxEditFIASRmo3.CSRCaptionPointStart = 0;
            this.vxEditFIASRmo3.CSRReadOnly = false;
            this.vxEditFIASRmo3.CSRRecordFilterByParent = false;
            this.vxEditFIASRmo3.CSRRecordFilterByParent2 = false;
            this.vxEditFIASRmo3.CSRRecordFilterField = "";
            this.vxEditFIASRmo3.CSRRecordFilterField2 = "";
            this.vxEditFIASRmo3.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditFIASRmo3.CSRRecordFilterValue2 = null;
            this.vxEditFIASRmo3.CSRRecordName = "AdrObj";
            this.vxEditFIASRmo3.CSRRecordType = "";
            this.vxEditFIASRmo3.CSRScipGVxod = false;
            this.vxEditFIASRmo3.CSRSkipValidate = false;
            this.vxEditFIASRmo3.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditFIASRmo3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditFIASRmo3.Location = new System.Drawing.Point(0, 142);
            this.vxEditFIASRmo3.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.vxEditFIASRmo3.Name = "vxEditFIASRmo3";
            this.vxEditFIASRmo3.ShowSounAdr = false;
            this.vxEditFIASRmo3.ShowUch = true;
            this.vxEditFIASRmo3.Size = new System.Drawing.Size(1148, 484);
            this.vxEditFIASRmo3.TabIndex = 17;
            // 
            // vxEditRecordTable3_1
            // 
            this.vxEditRecordTable3_1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditRecordTable3_1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditRecordTable3_1.BoldChild = false;
            this.vxEditRecordTable3_1.CanBeEmpty = true;
            this.vxEditRecordTable3_1.Colapsable = false;
            this.vxEditRecordTable3_1.Colapsed = false;
            this.vxEditRecordTable3_1.Controls.Add(this.vxEditTochkaPost1);
            this.vxEditRecordTable3_1.CSRAutoIncrementField = "Num";
            this.vxEditRecordTable3_1.CSRCaption = "Точки поставки электрической энергии, используемые в отношении технических и про" +
                "граммно-аппаратных средств, используемых для целей майнинга цифровой валюты";
            this.vxEditRecordTable3_1.CSRCaptionInvisible = false;
            this.vxEditRecordTable3_1.CSRCaptionPoint = "3";
            this.vxEditRecordTable3_1.CSRCaptionPointSkip = true;
            this.vxEditRecordTable3_1.CSRCaptionPointStart = 0;
            this.vxEditRecordTable3_1.CSRReadOnly = false;
            this.vxEditRecordTable3_1.CSRRecordFilterByParent = false;
            this.vxEditRecordTable3_1.CSRRecordFilterByParent2 = false;
            this.vxEditRecordTable3_1.CSRRecordFilterField = "";
            this.vxEditRecordTable3_1.CSRRecordFilterField2 = "";
            this.vxEditRecordTable3_1.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditRecordTable3_1.CSRRecordFilterValue2 = "";
            this.vxEditRecordTable3_1.CSRRecordName = "PointAttach";
            this.vxEditRecordTable3_1.CSRRecordType = "";
            this.vxEditRecordTable3_1.CSRScipGVxod = false;
            this.vxEditRecordTable3_1.CSRSkipValidate = false;
            this.vxEditRecordTable3_1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditRecordTable3_1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditRecordTable3_1.Location = new System.Drawing.Point(0, 689);
            this.vxEditRecordTable3_1.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditRecordTable3_1.Name = "vxEditRecordTable3_1";
            this.vxEditRecordTable3_1.Size = new System.Drawing.Size(1148, 235);
            this.vxEditRecordTable3_1.TabIndex = 19;
            // 
            // vxEditTochkaPost1
            // 
            this.vxEditTochkaPost1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditTochkaPost1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditTochkaPost1.BoldChild = false;
            this.vxEditTochkaPost1.CanBeEmpty = false;
            this.vxEditTochkaPost1.Colapsable = false;
            this.vxEditTochkaPost1.Colapsed = false;
            this.vxEditTochkaPost1.CSRAutoIncrementField = null;
            this.vxEditTochkaPost1.CSRCaption = "Точка";
            this.vxEditTochkaPost1.CSRCaptionInvisible = true;
            this.vxEditTochkaPost1.CSRCaptionPoint = "";
            this.vxEditTochkaPost1.CSRCaptionPointSkip = true;
            this.vxEditTochkaPost1.CSRCaptionPointStart = 0;
            this.vxEditTochkaPost1.CSRReadOnly = false;
            this.vxEditTochkaPost1.CSRRecordFilterByParent = false;
            this.vxEditTochkaPost1.CSRRecordFilterByParent2 = false;
            this.vxEditTochkaPost1.CSRRecordFilterField = "";
            this.vxEditTochkaPost1.CSRRecordFilterField2 = "";
            this.vxEditTochkaPost1.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditTochkaPost1.CSRRecordFilterValue2 = null;
            this.vxEditTochkaPost1.CSRRecordName = "";
            this.vxEditTochkaPost1.CSRRecordType = "";
            this.vxEditTochkaPost1.CSRScipGVxod = false;
            this.vxEditTochkaPost1.CSRSkipValidate = false;
            this.vxEditTochkaPost1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditTochkaPost1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditTochkaPost1.Location = new System.Drawing.Point(26, 23);
            this.vxEditTochkaPost1.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.vxEditTochkaPost1.Name = "vxEditTochkaPost1";
            this.vxEditTochkaPost1.ShowIzm = false;
            this.vxEditTochkaPost1.ShowPower = true;
            this.vxEditTochkaPost1.Size = new System.Drawing.Size(1122, 209);
            this.vxEditTochkaPost1.TabIndex = 11;
            // 
            // vxEditStringMask1
            // 
            this.vxEditStringMask1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditStringMask1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditStringMask1.CanBeEmpty = true;
            this.vxEditStringMask1.CSRCaption = "Максимальная мощность\r\nтехнических средств";
            this.vxEditStringMask1.CSRCaptionInvisible = false;
            this.vxEditStringMask1.CSRCaptionPoint = "2";
            this.vxEditStringMask1.CSRReadOnly = false;
            this.vxEditStringMask1.CSRRecordFieldName = "Power";
            this.vxEditStringMask1.CSRRecordFilterByParent = false;
            this.vxEditStringMask1.CSRRecordFilterByParent2 = false;
            this.vxEditStringMask1.CSRRecordFilterField = "";
            this.vxEditStringMask1.CSRRecordFilterField2 = "";
            this.vxEditStringMask1.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditStringMask1.CSRRecordFilterValue2 = null;
            this.vxEditStringMask1.CSRRecordName = "";
            this.vxEditStringMask1.CSRRecordType = null;
            this.vxEditStringMask1.CSRScipGVxod = false;
            this.vxEditStringMask1.CSRSkipValidate = false;
            this.vxEditStringMask1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditStringMask1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditStringMask1.IncludeLiterals = true;
            this.vxEditStringMask1.InputMask = "nnnnnn.nn";
            this.vxEditStringMask1.Location = new System.Drawing.Point(0, 626);
            this.vxEditStringMask1.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.vxEditStringMask1.Mask = "nnnnnn.nn";
            this.vxEditStringMask1.Name = "vxEditStringMask1";
            this.vxEditStringMask1.Size = new System.Drawing.Size(1148, 63);
            this.vxEditStringMask1.TabIndex = 21;
            this.vxEditStringMask1.TextBoxLeft = 229;
            // 
            // vxEditStringMask2
            // 
            this.vxEditStringMask2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditStringMask2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditStringMask2.CanBeEmpty = true;
            this.vxEditStringMask2.CSRCaption = "Мощность объекта по произв. \r\nэлектрической энергии";
            this.vxEditStringMask2.CSRCaptionInvisible = false;
            this.vxEditStringMask2.CSRCaptionPoint = "4";
            this.vxEditStringMask2.CSRReadOnly = false;
            this.vxEditStringMask2.CSRRecordFieldName = "PowerOwn";
            this.vxEditStringMask2.CSRRecordFilterByParent = false;
            this.vxEditStringMask2.CSRRecordFilterByParent2 = false;
            this.vxEditStringMask2.CSRRecordFilterField = "";
            this.vxEditStringMask2.CSRRecordFilterField2 = "";
            this.vxEditStringMask2.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditStringMask2.CSRRecordFilterValue2 = null;
            this.vxEditStringMask2.CSRRecordName = "";
            this.vxEditStringMask2.CSRRecordType = null;
            this.vxEditStringMask2.CSRScipGVxod = false;
            this.vxEditStringMask2.CSRSkipValidate = false;
            this.vxEditStringMask2.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditStringMask2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditStringMask2.IncludeLiterals = true;
            this.vxEditStringMask2.InputMask = "nnnnnn.nn";
            this.vxEditStringMask2.Location = new System.Drawing.Point(0, 924);
            this.vxEditStringMask2.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.vxEditStringMask2.Mask = "nnnnnn.nn";
            this.vxEditStringMask2.Name = "vxEditStringMask2";
            this.vxEditStringMask2.Size = new System.Drawing.Size(1148, 60);
            this.vxEditStringMask2.TabIndex = 22;
            this.vxEditStringMask2.TextBoxLeft = 285;
            // 
            // vxEditRecord8
            // 
            this.vxEditRecord8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditRecord8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditRecord8.BoldChild = false;
            this.vxEditRecord8.CanBeEmpty = true;
            this.vxEditRecord8.Colapsable = false;
            this.vxEditRecord8.Colapsed = false;
            this.vxEditRecord8.Controls.Add(this.vxEditString8);
            this.vxEditRecord8.Controls.Add(this.vxEditCase8);
            this.vxEditRecord8.CSRAutoIncrementField = null;
            this.vxEditRecord8.CSRCaption = "";
            this.vxEditRecord8.CSRCaptionInvisible = false;
            this.vxEditRecord8.CSRCaptionPoint = "";
            this.vxEditRecord8.CSRCaptionPointSkip = true;
            this.vxEditRecord8.CSRCaptionPointStart = 0;
            this.vxEditRecord8.CSRReadOnly = false;
            this.vxEditRecord8.CSRRecordFilterByParent = false;
            this.vxEditRecord8.CSRRecordFilterByParent2 = false;
            this.vxEditRecord8.CSRRecordFilterField = "";
            this.vxEditRecord8.CSRRecordFilterField2 = "";
            this.vxEditRecord8.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditRecord8.CSRRecordFilterValue2 = null;
            this.vxEditRecord8.CSRRecordName = "";
            this.vxEditRecord8.CSRRecordType = "";
            this.vxEditRecord8.CSRScipGVxod = false;
            this.vxEditRecord8.CSRSkipValidate = false;
            this.vxEditRecord8.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditRecord8.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditRecord8.Location = new System.Drawing.Point(0, 0);
            this.vxEditRecord8.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditRecord8.Name = "vxEditRecord8";
            this.vxEditRecord8.Size = new System.Drawing.Size(1148, 142);
            this.vxEditRecord8.TabIndex = 23;
            this.vxEditRecord8.Visible = false;
            // 
            // vxEditString8
            // 
            this.vxEditString8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditString8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditString8.CanBeEmpty = true;
            this.vxEditString8.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.vxEditString8.CSRCaption = "Информация об имеющемся \r\nобъекте ";
            this.vxEditString8.CSRCaptionInvisible = false;
            this.vxEditString8.CSRCaptionPoint = "";
            this.vxEditString8.CSRReadOnly = true;
            this.vxEditString8.CSRRecordFieldName = "DescObjBef";
            this.vxEditString8.CSRRecordFilterByParent = false;
            this.vxEditString8.CSRRecordFilterByParent2 = false;
            this.vxEditString8.CSRRecordFilterField = "";
            this.vxEditString8.CSRRecordFilterField2 = "";
            this.vxEditString8.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditString8.CSRRecordFilterValue2 = null;
            this.vxEditString8.CSRRecordName = "";
            this.vxEditString8.CSRRecordType = null;
            this.vxEditString8.CSRScipGVxod = false;
            this.vxEditString8.CSRSkipValidate = false;
            this.vxEditString8.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditString8.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditString8.Location = new System.Drawing.Point(1, 84);
            this.vxEditString8.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditString8.MaxLen = 0;
            this.vxEditString8.Name = "vxEditString8";
            this.vxEditString8.Size = new System.Drawing.Size(1147, 55);
            this.vxEditString8.TabIndex = 15;
            // 
            // vxEditCase8
            // 
            this.vxEditCase8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditCase8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditCase8.CanBeEmpty = false;
            this.vxEditCase8.CheckedIndex = -1;
            this.vxEditCase8.CheckedNumHide = false;
            this.vxEditCase8.CSRCaption = "Причина внесения \r\nсведений";
            this.vxEditCase8.CSRCaptionInvisible = false;
            this.vxEditCase8.CSRCaptionPoint = "";
            this.vxEditCase8.CSRReadOnly = false;
            this.vxEditCase8.CSRRecordFieldName = "IdStatus";
            this.vxEditCase8.CSRRecordFilterByParent = false;
            this.vxEditCase8.CSRRecordFilterByParent2 = false;
            this.vxEditCase8.CSRRecordFilterField = "";
            this.vxEditCase8.CSRRecordFilterField2 = "";
            this.vxEditCase8.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditCase8.CSRRecordFilterValue2 = null;
            this.vxEditCase8.CSRRecordName = "";
            this.vxEditCase8.CSRRecordType = null;
            this.vxEditCase8.CSRScipGVxod = false;
            this.vxEditCase8.CSRSkipValidate = false;
            this.vxEditCase8.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditCase8.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            valueListItem1.DataValue = "1";
            valueListItem1.DisplayText = "1 - Новая запись";
            valueListItem2.DataValue = "2";
            valueListItem2.DisplayText = "2 - Изменение ранее переданной записи";
            valueListItem3.DataValue = "3";
            valueListItem3.DisplayText = "3 - Прекращение действия ранее переданной записи";
            this.vxEditCase8.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3});
            this.vxEditCase8.Location = new System.Drawing.Point(1, 1);
            this.vxEditCase8.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditCase8.MaskDetermination = "";
            this.vxEditCase8.Name = "vxEditCase8";
            this.vxEditCase8.Size = new System.Drawing.Size(1147, 83);
            this.vxEditCase8.TabIndex = 14;
            // 
            // M80001Infr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.CSRCaption = "Адреса расположения технических средств, используемых для целей майнинга в случае" +
                ",\r\n когда лицо осуществляет майнинг без привлечения оператора майнинговой инфра" +
                "структуры";
            this.CSRRecordName = "MiningInf";
            this.CSRRecordType = "CSRObjectOperator";
            this.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
            this.Name = "M80001Infr";
            this.Size = new System.Drawing.Size(1148, 1242);
            this.VxForm = " Форма Р80001";
            this.VxList = "Адреса инфр.";
            this.pCaption.ResumeLayout(false);
            this.pCaption.PerformLayout();
            this.Panel.ClientArea.ResumeLayout(false);
            this.pBlock.ResumeLayout(false);
            this.vxEditRecordTable3_1.ResumeLayout(false);
            this.vxEditRecordTable3_1.PerformLayout();
            this.vxEditRecord8.ResumeLayout(false);
            this.vxEditRecord8.PerformLayout();
            this.ResumeLayout(false);

        }

    }
}
