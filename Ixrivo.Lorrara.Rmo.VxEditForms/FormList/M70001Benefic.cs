/*
 * Defines an edit form for a client card's beneficial owner, built on the list-table editor base.
 * It holds a person-details editor, a position picker and an extra record panel that starts
 * hidden. The boolean properties marked as validator properties store their own flag; the Need
 * ones also pass the value on to the person editor, and the Show ones toggle a control's
 * visibility and then re-run layout.
 */
using System.ComponentModel;

using Ixrivo.Lorrara.Csr.CsrValidate;
using Ixrivo.Lorrara.Csr.VxEditControls16;

using Infragistics.Win;

// <summary>
// Карточка клиента - бенефициарный владелец.
// </summary>
namespace Ixrivo.Lorrara.Rmo.VxEditForms.FormList
{
    public class M70001Benefic : VxEditListTable
    {
        /// <summary>
        /// Every Need property setter writes through to this editor before storing its own flag.
        /// </summary>
        private VxEditFLRmo vxEditFL161;
        private bool _showIzm;
        private bool _showDolgn = true;
        private bool _needCitizen = true;
        private bool _needSex = true;
        private bool _needINN;
        private bool _needBirthday;
        private bool _needFIO = true;
        private bool _needDUL = true;
        private IContainer components;
        private VxEditCase vxEditDolgn;
        private VxEditRecord vxEditRecord8;
        private VxEditString vxEditString8;
        private VxEditCase vxEditCase8;

        public M70001Benefic()
        {
            this.InitializeComponent();
        }

        [ValidatorProperty]
        public bool ShowIzm
        {
            get
            {
                return this._showIzm;
            }
            set
            {
                // Showing the panel exposes the read-only description string and the
                // reason-for-entry choice, whose values are "1" to "3".
                this._showIzm = value;
                this.vxEditRecord8.Visible = value;
                // Re-running layout makes the controls docked to the top shift up or down by the
                // height of the control that was shown or hidden.
                this.OnResize(null);
            }
        }

        [ValidatorProperty]
        public bool ShowDolgn
        {
            get
            {
                return this._showDolgn;
            }
            set
            {
                this._showDolgn = value;
                this.vxEditDolgn.Visible = value;
                this.OnResize(null);
            }
        }

        [ValidatorProperty]
        public bool NeedCitizen
        {
            get
            {
                return this._needCitizen;
            }
            set
            {
                // The getter returns only the stored flag and never reads this value back from the
                // person editor.
                this.vxEditFL161.NeedCitizen = value;
                this._needCitizen = value;
            }
        }

        [ValidatorProperty]
        public bool NeedSex
        {
            get
            {
                return this._needSex;
            }
            set
            {
                this.vxEditFL161.NeedSex = value;
                this._needSex = value;
            }
        }

        [ValidatorProperty]
        public bool NeedINN
        {
            get
            {
                return this._needINN;
            }
            set
            {
                this.vxEditFL161.NeedINN = value;
                this._needINN = value;
            }
        }

        [ValidatorProperty]
        public bool NeedBirthday
        {
            get
            {
                return this._needBirthday;
            }
            set
            {
                this.vxEditFL161.NeedBirthday = value;
                this._needBirthday = value;
            }
        }
        
        [ValidatorProperty]
        public bool NeedFIO
        {
            get
            {
                return this._needFIO;
            }
            set
            {
                this.vxEditFL161.NeedFIO = value;
                this._needFIO = value;
            }
        }

        [ValidatorProperty]
        public bool NeedDUL
        {
            get
            {
                return _needDUL;
            }
            set
            {
                this.vxEditFL161.NeedDUL = value;
                this._needDUL = value;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// All three editors dock to the top of Panel.ClientArea, and the last one added docks
        /// highest. From the top the order is the record panel at 0, the position picker at 125,
        /// then the person editor at 296. The position items store decimal values 1 to 6 under
        /// IdVidDolgn, while the status items store the strings "1" to "3" under IdStatus.
        /// </summary>
        private void InitializeComponent()
        {
            ValueListItem valueListItem1 = new ValueListItem();
            ValueListItem valueListItem2 = new ValueListItem();
            ValueListItem valueListItem3 = new ValueListItem();
            ValueListItem valueListItem4 = new ValueListItem();
            ValueListItem valueListItem5 = new ValueListItem();
            ValueListItem valueListItem6 = new ValueListItem();
            ValueListItem valueListItem7 = new ValueListItem();
            ValueListItem valueListItem8 = new ValueListItem();
            ValueListItem valueListItem9 = new ValueListItem();
            this.vxEditFL161 = new VxEditFLRmo();
            this.vxEditDolgn = new VxEditCase();
            this.vxEditRecord8 = new VxEditRecord();
            this.vxEditString8 = new VxEditString();
            this.vxEditCase8 = new VxEditCase();
            this.pCaption.SuspendLayout();
            this.Panel.ClientArea.SuspendLayout();
            this.pBlock.SuspendLayout();
            this.vxEditRecord8.SuspendLayout();
            this.SuspendLayout();
            //
            // listBox
            // 
            this.listBox.Size = new System.Drawing.Size(588, 84);
            // 
            // bAddList
            // 
            this.bAddList.Location = new System.Drawing.Point(632, 36);
            // 
            // bDeleteList
            // 
            this.bDeleteList.Location = new System.Drawing.Point(632, 73);
            // 
            // pCaption
            // 
            this.pCaption.Size = new System.Drawing.Size(724, 129);
            // 
            // lCaption
            // 
            this.lCaption.Location = new System.Drawing.Point(304, 0);
            this.lCaption.Size = new System.Drawing.Size(147, 16);
            this.lCaption.Text = "Сведения о бенефициаре";
            // 
            // panel2.ClientArea
            // 
            this.Panel.ClientArea.Controls.Add(this.vxEditFL161);
            this.Panel.ClientArea.Controls.Add(this.vxEditDolgn);
            this.Panel.ClientArea.Controls.Add(this.vxEditRecord8);
            // 
            // pBlock
            // 
            this.pBlock.Size = new System.Drawing.Size(724, 932);
            // 
            // lVxList
            // 
            this.lVxList.Location = new System.Drawing.Point(532, 15);
            // 
            // lVxForm
            // 
            this.lVxForm.Location = new System.Drawing.Point(638, 0);
            // 
            // splitter1
            // 
            this.splitter1.Size = new System.Drawing.Size(724, 3);
            //
            // vxEditFL161
            // 
            this.vxEditFL161.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditFL161.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditFL161.BoldChild = true;
            this.vxEditFL161.CanBeEmpty = false;
            this.vxEditFL161.Colapsable = false;
            this.vxEditFL161.Colapsed = false;
            this.vxEditFL161.CSRAutoIncrementField = null;
            this.vxEditFL161.CSRCaption = "Сведения о физическом лице";
            this.vxEditFL161.CSRCaptionInvisible = false;
            this.vxEditFL161.CSRCaptionPoint = "2";
            this.vxEditFL161.CSRCaptionPointSkip = true;
            this.vxEditFL161.CSRCaptionPointStart = 0;
            this.vxEditFL161.CSRReadOnly = false;
            this.vxEditFL161.CSRRecordFilterByParent = false;
            this.vxEditFL161.CSRRecordFilterByParent2 = false;
            this.vxEditFL161.CSRRecordFilterField = "";
            this.vxEditFL161.CSRRecordFilterField2 = "";
            this.vxEditFL161.CSRRecordFilterValue1 = 0;
            this.vxEditFL161.CSRRecordFilterValue2 = null;
            this.vxEditFL161.CSRRecordName = "";
            this.vxEditFL161.CSRRecordType = "";
            this.vxEditFL161.CSRScipGVxod = false;
            this.vxEditFL161.CSRSkipValidate = false;
            this.vxEditFL161.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditFL161.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditFL161.InnCaption = "ИНН (при наличии)";
            this.vxEditFL161.Location = new System.Drawing.Point(0, 296);
            this.vxEditFL161.Margin = new System.Windows.Forms.Padding(6);
            this.vxEditFL161.Name = "vxEditFL161";
            this.vxEditFL161.NeedBirthday = true;
            this.vxEditFL161.NeedCitizen = true;
            this.vxEditFL161.NeedDUL = true;
            this.vxEditFL161.NeedFIO = true;
            this.vxEditFL161.NeedINN = false;
            this.vxEditFL161.NeedSex = true;
            this.vxEditFL161.ShowBirtday = true;
            this.vxEditFL161.ShowINN = true;
            this.vxEditFL161.ShowSex = true;
            this.vxEditFL161.Size = new System.Drawing.Size(724, 607);
            this.vxEditFL161.TabIndex = 7;
            // 
            // vxEditDolgn
            // 
            this.vxEditDolgn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditDolgn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditDolgn.CanBeEmpty = false;
            this.vxEditDolgn.CheckedIndex = -1;
            this.vxEditDolgn.CheckedNumHide = true;
            this.vxEditDolgn.CSRCaption = "Должность";
            this.vxEditDolgn.CSRCaptionInvisible = false;
            this.vxEditDolgn.CSRCaptionPoint = "1";
            this.vxEditDolgn.CSRReadOnly = false;
            this.vxEditDolgn.CSRRecordFieldName = "IdVidDolgn";
            this.vxEditDolgn.CSRRecordFilterByParent = false;
            this.vxEditDolgn.CSRRecordFilterByParent2 = false;
            this.vxEditDolgn.CSRRecordFilterField = "";
            this.vxEditDolgn.CSRRecordFilterField2 = "";
            this.vxEditDolgn.CSRRecordFilterValue1 = 0;
            this.vxEditDolgn.CSRRecordFilterValue2 = null;
            this.vxEditDolgn.CSRRecordName = "";
            this.vxEditDolgn.CSRRecordType = null;
            this.vxEditDolgn.CSRScipGVxod = false;
            this.vxEditDolgn.CSRSkipValidate = false;
            this.vxEditDolgn.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditDolgn.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            valueListItem1.DataValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            valueListItem1.DisplayText = "Руководитель ЮЛ ";
            valueListItem2.DataValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            valueListItem2.DisplayText = "Главный бухгалтер";
            valueListItem3.DataValue = new decimal(new int[] {
            3,
            0,
            0,
            0});
            valueListItem3.DisplayText = "Руководитель службы внутреннего контроля (контролер)";
            valueListItem4.DataValue = new decimal(new int[] {
            4,
            0,
            0,
            0});
            valueListItem4.DisplayText = "Руководитель службы управления рисками  (лицо, ответственное за организацию си" +
    "стемы управления рисками)";
            valueListItem5.DataValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            valueListItem5.DisplayText = "Член коллегиального исполнительного органа (при его наличии)";
            valueListItem6.DataValue = new decimal(new int[] {
            6,
            0,
            0,
            0});
            valueListItem6.DisplayText = "Член коллегиального органа управления  (наблюдательного или иного совета) (пр" +
    "и его наличии)";
            this.vxEditDolgn.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem4,
            valueListItem5,
            valueListItem6});
            this.vxEditDolgn.Location = new System.Drawing.Point(0, 125);
            this.vxEditDolgn.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditDolgn.MaskDetermination = "";
            this.vxEditDolgn.Name = "vxEditDolgn";
            this.vxEditDolgn.Size = new System.Drawing.Size(724, 171);
            this.vxEditDolgn.TabIndex = 8;
            // 
            // vxEditRecord8
            // 
            this.vxEditRecord8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditRecord8.BackColor = System.Drawing.Color.DarkGray;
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
            this.vxEditRecord8.CSRCaptionPointSkip = false;
            this.vxEditRecord8.CSRCaptionPointStart = 0;
            this.vxEditRecord8.CSRReadOnly = false;
            this.vxEditRecord8.CSRRecordFilterByParent = false;
            this.vxEditRecord8.CSRRecordFilterByParent2 = false;
            this.vxEditRecord8.CSRRecordFilterField = "";
            this.vxEditRecord8.CSRRecordFilterField2 = "";
            this.vxEditRecord8.CSRRecordFilterValue1 = 0;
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
            this.vxEditRecord8.Size = new System.Drawing.Size(724, 125);
            this.vxEditRecord8.TabIndex = 15;
            this.vxEditRecord8.Visible = false;
            // 
            // vxEditString8
            // 
            this.vxEditString8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditString8.BackColor = System.Drawing.Color.LightGray;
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
            this.vxEditString8.CSRRecordFilterValue1 = 0;
            this.vxEditString8.CSRRecordFilterValue2 = null;
            this.vxEditString8.CSRRecordName = "";
            this.vxEditString8.CSRRecordType = null;
            this.vxEditString8.CSRScipGVxod = false;
            this.vxEditString8.CSRSkipValidate = false;
            this.vxEditString8.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditString8.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditString8.Location = new System.Drawing.Point(1, 86);
            this.vxEditString8.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditString8.MaxLen = 0;
            this.vxEditString8.Name = "vxEditString8";
            this.vxEditString8.Size = new System.Drawing.Size(723, 36);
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
            this.vxEditCase8.CSRRecordFilterValue1 = 0;
            this.vxEditCase8.CSRRecordFilterValue2 = null;
            this.vxEditCase8.CSRRecordName = "";
            this.vxEditCase8.CSRRecordType = null;
            this.vxEditCase8.CSRScipGVxod = false;
            this.vxEditCase8.CSRSkipValidate = false;
            this.vxEditCase8.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditCase8.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            valueListItem7.DataValue = "1";
            valueListItem7.DisplayText = "1 - Новая запись";
            valueListItem8.DataValue = "2";
            valueListItem8.DisplayText = "2 - Изменение ранее переданной записи";
            valueListItem9.DataValue = "3";
            valueListItem9.DisplayText = "3 - Прекращение действия ранее переданной записи";
            this.vxEditCase8.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem7,
            valueListItem8,
            valueListItem9});
            this.vxEditCase8.Location = new System.Drawing.Point(1, 1);
            this.vxEditCase8.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditCase8.MaskDetermination = "";
            this.vxEditCase8.Name = "vxEditCase8";
            this.vxEditCase8.Size = new System.Drawing.Size(723, 85);
            this.vxEditCase8.TabIndex = 14;
            // 
            // M70001Benefic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CSRCaption = "Сведения о бенефициаре";
            this.CSRRecordName = "FL";
            this.CSRRecordType = "CSRObjectOperator";
            this.Name = "M70001Benefic";
            this.Size = new System.Drawing.Size(724, 1064);
            this.pCaption.ResumeLayout(false);
            this.pCaption.PerformLayout();
            this.Panel.ClientArea.ResumeLayout(false);
            this.pBlock.ResumeLayout(false);
            this.vxEditRecord8.ResumeLayout(false);
            this.vxEditRecord8.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
