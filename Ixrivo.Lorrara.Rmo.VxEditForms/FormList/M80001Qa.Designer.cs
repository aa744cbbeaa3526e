namespace Ixrivo.Lorrara.Rmo.VxEditForms.FormList
{
    public class M80001Qa : Csr.VxEditControls16.VxEditListTable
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
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
            this.vxEditFL161 = new Ixrivo.Lorrara.Rmo.VxEditForms.FormList.VxEditFLRmo();
            this.vxEditDolgn = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditCase();
            this.pCaption.SuspendLayout();
            this.pBlock.ClientArea.SuspendLayout();
            this.pBlock.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.ItemHeight = 18;
            this.listBox.Margin = new System.Windows.Forms.Padding(12, 9, 12, 9);
            this.listBox.Size = new System.Drawing.Size(787, 76);
            // 
            // bAddList
            // 
            this.bAddList.Location = new System.Drawing.Point(843, 44);
            this.bAddList.Margin = new System.Windows.Forms.Padding(12, 9, 12, 9);
            // 
            // bDeleteList
            // 
            this.bDeleteList.Location = new System.Drawing.Point(843, 90);
            this.bDeleteList.Margin = new System.Windows.Forms.Padding(12, 9, 12, 9);
            // 
            // pCaption
            // 
            this.pCaption.Margin = new System.Windows.Forms.Padding(16, 11, 16, 11);
            this.pCaption.Size = new System.Drawing.Size(965, 129);
            // 
            // lCaption
            // 
            this.lCaption.Location = new System.Drawing.Point(386, 0);
            this.lCaption.Margin = new System.Windows.Forms.Padding(21, 0, 21, 0);
            this.lCaption.Size = new System.Drawing.Size(201, 22);
            this.lCaption.Text = "Сведения о квалификации";
            // 
            // pBlock.ClientArea
            // 
            this.pBlock.ClientArea.Controls.Add(this.vxEditFL161);
            this.pBlock.ClientArea.Controls.Add(this.vxEditDolgn);
            this.pBlock.Location = new System.Drawing.Point(0, 132);
            this.pBlock.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
            this.pBlock.Size = new System.Drawing.Size(965, 1178);
            // 
            // lVxList
            // 
            this.lVxList.Location = new System.Drawing.Point(709, 18);
            this.lVxList.Margin = new System.Windows.Forms.Padding(21, 0, 21, 0);
            // 
            // lVxForm
            // 
            this.lVxForm.Location = new System.Drawing.Point(853, 0);
            this.lVxForm.Margin = new System.Windows.Forms.Padding(21, 0, 21, 0);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(0, 129);
            this.splitter1.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
            this.splitter1.Size = new System.Drawing.Size(965, 3);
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
            this.vxEditFL161.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditFL161.CSRRecordFilterValue2 = null;
            this.vxEditFL161.CSRRecordName = "";
            this.vxEditFL161.CSRRecordType = "";
            this.vxEditFL161.CSRScipGVxod = false;
            this.vxEditFL161.CSRSkipValidate = false;
            this.vxEditFL161.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditFL161.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditFL161.InnCaption = "ИНН (при наличии)";
            this.vxEditFL161.Location = new System.Drawing.Point(0, 186);
            this.vxEditFL161.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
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
            this.vxEditFL161.Size = new System.Drawing.Size(965, 798);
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
            this.vxEditDolgn.CSRRecordFilterValue1 = ((long)(0));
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
            valueListItem4.DisplayText = "Руководитель службы управления рисками  (лицо, ответственное за организацию сист" +
    "емы управления рисками)";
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
            valueListItem6.DisplayText = "Член коллегиального органа управления  (наблюдательного или иного совета) (при е" +
    "го наличии)";
            this.vxEditDolgn.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem4,
            valueListItem5,
            valueListItem6});
            this.vxEditDolgn.Location = new System.Drawing.Point(0, 0);
            this.vxEditDolgn.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditDolgn.MaskDetermination = "";
            this.vxEditDolgn.Name = "vxEditDolgn";
            this.vxEditDolgn.Size = new System.Drawing.Size(965, 186);
            this.vxEditDolgn.TabIndex = 8;
            // 
            // M80001Qa
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.CSRCaption = "Сведения о квалификации";
            this.CSRRecordName = "FL";
            this.CSRRecordType = "CSRObjectOperator";
            this.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
            this.Name = "M80001Qa";
            this.Size = new System.Drawing.Size(965, 1310);
            this.pCaption.ResumeLayout(false);
            this.pCaption.PerformLayout();
            this.pBlock.ClientArea.ResumeLayout(false);
            this.pBlock.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private VxEditFLRmo vxEditFL161;
        private bool _showDolgn = true;
        private Csr.VxEditControls16.VxEditCase vxEditDolgn;
        private bool _needCitizen = true;
        private bool _needSex = true;
        private bool _needFIO = true;
        private bool _needDUL = true;
        private bool _needINN;
        private bool _needBirthday;

        public M80001Qa()
        {
            InitializeComponent();
        }

        [Csr.CsrValidate.ValidatorProperty]
        public bool ShowDolgn
        {
            get { return _showDolgn; }
            set
            {
                _showDolgn = value;
                vxEditDolgn.Visible = value;
                OnResize(null);
            }
        }

        [Csr.CsrValidate.ValidatorProperty]
        public bool NeedCitizen
        {
            get { return _needCitizen; }
            set
            {
                vxEditFL161.NeedCitizen = value;
                _needCitizen = value;
            }
        }

        [Csr.CsrValidate.ValidatorProperty]
        public bool NeedSex
        {
            get { return _needSex; }
            set
            {
                vxEditFL161.NeedSex = value;
                _needSex = value;
            }
        }
        [Csr.CsrValidate.ValidatorProperty]
        public bool NeedINN
        {
            get { return _needINN; }
            set
            {
                vxEditFL161.NeedINN = value;
                _needINN = value;
            }
        }

        [Csr.CsrValidate.ValidatorProperty]
        public bool NeedBirthday
        {
            get { return _needBirthday; }
            set
            {
                vxEditFL161.NeedBirthday = value;
                _needBirthday = value;
            }
        }

        [Csr.CsrValidate.ValidatorProperty]
        public bool NeedFIO
        {
            get { return _needFIO; }
            set
            {
                vxEditFL161.NeedFIO = value;
                _needFIO = value;
            }
        }

        [Csr.CsrValidate.ValidatorProperty]
        public bool NeedDUL
        {
            get { return _needDUL; }
            set
            {
                vxEditFL161.NeedDUL = value;
                _needDUL = value;
            }
        }

    }
}
