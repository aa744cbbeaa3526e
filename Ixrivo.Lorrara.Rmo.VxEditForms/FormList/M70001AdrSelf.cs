/*
 * A list-editing form for mining-equipment address records, stacking a hidden status block, a
 * masked power field, an address editor bound to "AdrObj" and an auto-numbered "PointAttach" table
 * of supply points. ShowIzm is the one runtime switch: it reveals the status block and passes the
 * flag on to the supply-point editor.
 */
#region Using directives

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.CommunicationContract;
using Ixrivo.Lorrara.Csr.CsrObjects;
using Ixrivo.Lorrara.Csr.CsrValidate;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using Infragistics.Win;
#endregion
namespace Ixrivo.Lorrara.Rmo.VxEditForms.FormList
{
    /// <summary>
    /// M70001AdrSelf - Адреса расположения технических средств, используемых для целей майнинга в случае,
    ///  когда лицо осуществляет майнинг без привлечения оператора майнинговой инфраструктуры
    /// </summary>
    public class M70001AdrSelf : VxEditListTable
    {
        /// <summary>
        /// Starts false, which matches the status block being hidden at design time.
        /// </summary>
        private bool _showIzm;
        private VxEditRecordTable vxEditRecordTable3_1;
        private VxEditTochkaPost vxEditTochkaPost1;
        private VxEditFIASRmo vxEditFIASRmo1;
        private VxEditRecord vxEditRecord3;
        private VxEditStringMask vxEditStringMask5;
        private VxEditRecord vxEditRecord8;
        private VxEditString vxEditString8;
        private VxEditCase vxEditCase8;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// M70001AdrSelf
        /// </summary>
        public M70001AdrSelf()
        {
            InitializeComponent();
        }

        [ValidatorProperty]
        public bool ShowIzm
        {
            get
            {
                return _showIzm;
            }
            set
            {
                // The setter shows the reason-code selector (1–3) and the read-only prior-object
                // text only when the flag is true.
                _showIzm = value;
                vxEditTochkaPost1.ShowIzm = value;
                vxEditRecord8.Visible = value;
                // Showing or hiding the block changes the height of the docked stack, so resize
                // handling runs again.
                OnResize(null);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            this.vxEditRecordTable3_1 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecordTable();
            this.vxEditTochkaPost1 = new Ixrivo.Lorrara.Rmo.VxEditForms.FormList.VxEditTochkaPost();
            this.vxEditFIASRmo1 = new Ixrivo.Lorrara.Rmo.VxEditForms.FormList.VxEditFIASRmo();
            this.vxEditRecord3 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecord();
            this.vxEditStringMask5 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask();
            this.vxEditRecord8 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecord();
            this.vxEditString8 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.vxEditCase8 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditCase();
            this.pCaption.SuspendLayout();
            this.Panel.ClientArea.SuspendLayout();
            this.pBlock.SuspendLayout();
            this.vxEditRecordTable3_1.SuspendLayout();
            this.vxEditRecord3.SuspendLayout();
            this.vxEditRecord8.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.Size = new System.Drawing.Size(655, 84);
            // 
            // bAddList
            // 
            this.bAddList.Location = new System.Drawing.Point(667, 36);
            // 
            // bDeleteList
            // 
            this.bDeleteList.Location = new System.Drawing.Point(667, 73);
            // 
            // pCaption
            // 
            this.pCaption.Size = new System.Drawing.Size(791, 129);
            // 
            // lCaption
            // 
            this.lCaption.Location = new System.Drawing.Point(184, 0);
            this.lCaption.Size = new System.Drawing.Size(521, 32);
            this.lCaption.Text = "Адреса расположения технических средств, используемых для целей майнинга в случае" +
                ",\r\n когда лицо осуществляет майнинг без привлечения оператора майнинговой инфра" +
                "структуры";
            // 
            // Panel.ClientArea
            // 
            this.Panel.ClientArea.Controls.Add(this.vxEditRecordTable3_1);
            this.Panel.ClientArea.Controls.Add(this.vxEditFIASRmo1);
            this.Panel.ClientArea.Controls.Add(this.vxEditRecord3);
            this.Panel.ClientArea.Controls.Add(this.vxEditRecord8);
            // 
            // pBlock
            // 
            this.pBlock.Size = new System.Drawing.Size(791, 611);
            // 
            // lVxList
            // 
            this.lVxList.Location = new System.Drawing.Point(599, 15);
            this.lVxList.Text = "Адр. Собств";
            // 
            // lVxForm
            // 
            this.lVxForm.Location = new System.Drawing.Point(705, 0);
            // 
            // splitter1
            // 
            this.splitter1.Size = new System.Drawing.Size(791, 3);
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
            this.vxEditRecordTable3_1.CSRCaption = "Точки поставки электрической энергии, используемые в отношении технических и прог" +
                "раммно-аппаратных средств, используемых для целей майнинга цифровой валюты";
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
            this.vxEditRecordTable3_1.Location = new System.Drawing.Point(0, 595);
            this.vxEditRecordTable3_1.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditRecordTable3_1.Name = "vxEditRecordTable3_1";
            this.vxEditRecordTable3_1.Size = new System.Drawing.Size(774, 200);
            this.vxEditRecordTable3_1.TabIndex = 15;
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
            this.vxEditTochkaPost1.Location = new System.Drawing.Point(26, 19);
            this.vxEditTochkaPost1.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditTochkaPost1.Name = "vxEditTochkaPost1";
            this.vxEditTochkaPost1.ShowIzm = false;
            this.vxEditTochkaPost1.ShowPower = true;
            this.vxEditTochkaPost1.Size = new System.Drawing.Size(748, 178);
            this.vxEditTochkaPost1.TabIndex = 11;
            // 
            // vxEditFIASRmo1
            // 
            this.vxEditFIASRmo1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditFIASRmo1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditFIASRmo1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.vxEditFIASRmo1.BoldChild = false;
            this.vxEditFIASRmo1.CanBeEmpty = false;
            this.vxEditFIASRmo1.CausesValidation = false;
            this.vxEditFIASRmo1.Colapsable = false;
            this.vxEditFIASRmo1.Colapsed = false;
            this.vxEditFIASRmo1.CSRAutoIncrementField = null;
            this.vxEditFIASRmo1.CSRCaption = "Адрес фактического расположения технических и программно-аппаратных средств, испо" +
                "льзуемых для целей майнинга";
            this.vxEditFIASRmo1.CSRCaptionInvisible = false;
            this.vxEditFIASRmo1.CSRCaptionPoint = "2";
            this.vxEditFIASRmo1.CSRCaptionPointSkip = true;
            this.vxEditFIASRmo1.CSRCaptionPointStart = 0;
            this.vxEditFIASRmo1.CSRReadOnly = false;
            this.vxEditFIASRmo1.CSRRecordFilterByParent = false;
            this.vxEditFIASRmo1.CSRRecordFilterByParent2 = false;
            this.vxEditFIASRmo1.CSRRecordFilterField = "";
            this.vxEditFIASRmo1.CSRRecordFilterField2 = "";
            this.vxEditFIASRmo1.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditFIASRmo1.CSRRecordFilterValue2 = null;
            this.vxEditFIASRmo1.CSRRecordName = "AdrObj";
            this.vxEditFIASRmo1.CSRRecordType = "";
            this.vxEditFIASRmo1.CSRScipGVxod = false;
            this.vxEditFIASRmo1.CSRSkipValidate = false;
            this.vxEditFIASRmo1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditFIASRmo1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditFIASRmo1.Location = new System.Drawing.Point(0, 170);
            this.vxEditFIASRmo1.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditFIASRmo1.Name = "vxEditFIASRmo1";
            this.vxEditFIASRmo1.ShowSounAdr = false;
            this.vxEditFIASRmo1.ShowUch = true;
            this.vxEditFIASRmo1.Size = new System.Drawing.Size(774, 425);
            this.vxEditFIASRmo1.TabIndex = 14;
            // 
            // vxEditRecord3
            // 
            this.vxEditRecord3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditRecord3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditRecord3.BoldChild = false;
            this.vxEditRecord3.CanBeEmpty = false;
            this.vxEditRecord3.Colapsable = false;
            this.vxEditRecord3.Colapsed = false;
            this.vxEditRecord3.Controls.Add(this.vxEditStringMask5);
            this.vxEditRecord3.CSRAutoIncrementField = null;
            this.vxEditRecord3.CSRCaption = "Максимальная мощность технических и программно-аппаратных средств, используемых д" +
                "ля целей майнинга (кВт)";
            this.vxEditRecord3.CSRCaptionInvisible = false;
            this.vxEditRecord3.CSRCaptionPoint = "1";
            this.vxEditRecord3.CSRCaptionPointSkip = true;
            this.vxEditRecord3.CSRCaptionPointStart = 0;
            this.vxEditRecord3.CSRReadOnly = false;
            this.vxEditRecord3.CSRRecordFilterByParent = false;
            this.vxEditRecord3.CSRRecordFilterByParent2 = false;
            this.vxEditRecord3.CSRRecordFilterField = "";
            this.vxEditRecord3.CSRRecordFilterField2 = "";
            this.vxEditRecord3.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditRecord3.CSRRecordFilterValue2 = null;
            this.vxEditRecord3.CSRRecordName = "";
            this.vxEditRecord3.CSRRecordType = "";
            this.vxEditRecord3.CSRScipGVxod = false;
            this.vxEditRecord3.CSRSkipValidate = false;
            this.vxEditRecord3.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditRecord3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditRecord3.Location = new System.Drawing.Point(0, 112);
            this.vxEditRecord3.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditRecord3.Name = "vxEditRecord3";
            this.vxEditRecord3.Size = new System.Drawing.Size(774, 58);
            this.vxEditRecord3.TabIndex = 13;
            // 
            // vxEditStringMask5
            // 
            this.vxEditStringMask5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditStringMask5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditStringMask5.CanBeEmpty = true;
            this.vxEditStringMask5.CSRCaption = "Мощность";
            this.vxEditStringMask5.CSRCaptionInvisible = true;
            this.vxEditStringMask5.CSRCaptionPoint = "";
            this.vxEditStringMask5.CSRReadOnly = false;
            this.vxEditStringMask5.CSRRecordFieldName = "Power";
            this.vxEditStringMask5.CSRRecordFilterByParent = false;
            this.vxEditStringMask5.CSRRecordFilterByParent2 = false;
            this.vxEditStringMask5.CSRRecordFilterField = null;
            this.vxEditStringMask5.CSRRecordFilterField2 = "";
            this.vxEditStringMask5.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditStringMask5.CSRRecordFilterValue2 = "";
            this.vxEditStringMask5.CSRRecordName = "";
            this.vxEditStringMask5.CSRRecordType = null;
            this.vxEditStringMask5.CSRScipGVxod = false;
            this.vxEditStringMask5.CSRSkipValidate = false;
            this.vxEditStringMask5.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditStringMask5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditStringMask5.IncludeLiterals = true;
            this.vxEditStringMask5.InputMask = "nnnnnn.nn";
            this.vxEditStringMask5.Location = new System.Drawing.Point(13, 23);
            this.vxEditStringMask5.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditStringMask5.Mask = "nnnnnn.nn";
            this.vxEditStringMask5.Name = "vxEditStringMask5";
            this.vxEditStringMask5.Size = new System.Drawing.Size(761, 32);
            this.vxEditStringMask5.TabIndex = 6;
            this.vxEditStringMask5.TextBoxLeft = 183;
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
            this.vxEditRecord8.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditRecord8.Name = "vxEditRecord8";
            this.vxEditRecord8.Size = new System.Drawing.Size(774, 112);
            this.vxEditRecord8.TabIndex = 16;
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
            this.vxEditString8.Location = new System.Drawing.Point(1, 73);
            this.vxEditString8.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditString8.MaxLen = 0;
            this.vxEditString8.Name = "vxEditString8";
            this.vxEditString8.Size = new System.Drawing.Size(773, 36);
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
            this.vxEditCase8.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditCase8.MaskDetermination = "";
            this.vxEditCase8.Name = "vxEditCase8";
            this.vxEditCase8.Size = new System.Drawing.Size(773, 72);
            this.vxEditCase8.TabIndex = 14;
            // 
            // M70001AdrSelf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CSRAutoIncrementField = "Num";
            this.CSRCaption = "Адреса расположения технических средств, используемых для целей майнинга в случае" +
                ",\r\n когда лицо осуществляет майнинг без привлечения оператора майнинговой инфра" +
                "структуры";
            this.CSRRecordName = "MiningInfrSobstv";
            this.CSRRecordType = "CSRObjectMiner";
            this.Name = "M70001AdrSelf";
            this.Size = new System.Drawing.Size(791, 743);
            this.VxList = "Адр. Собств";
            this.pCaption.ResumeLayout(false);
            this.pCaption.PerformLayout();
            this.Panel.ClientArea.ResumeLayout(false);
            this.pBlock.ResumeLayout(false);
            this.vxEditRecordTable3_1.ResumeLayout(false);
            this.vxEditRecordTable3_1.PerformLayout();
            this.vxEditRecord3.ResumeLayout(false);
            this.vxEditRecord3.PerformLayout();
            this.vxEditRecord8.ResumeLayout(false);
            this.vxEditRecord8.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
