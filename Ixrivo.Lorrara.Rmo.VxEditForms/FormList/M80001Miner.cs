/*
 * Builds a list-table editing form bound to the Miner record of type CSRObjectOperator.
 * InitializeComponent creates four groups: a required power field, a legal-entity group bound to
 * ULObj, an individual-entrepreneur group bound to IPObj, and a status group that starts hidden.
 * ShowIzm shows or hides that status group at runtime.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win;
using Ixrivo.Lorrara.Csr.CsrValidate;
using Ixrivo.Lorrara.Csr.VxEditControls16;

namespace Ixrivo.Lorrara.Rmo.VxEditForms.FormList
{
	public  class M80001Miner : VxEditListTable
	{
		private VxEditString vxEditString8;
        private VxEditFIO vxEditFIO2;
        private VxEditStringMask vxEditStringMask9;
        private VxEditStringMask vxEditStringMask8;
		private VxEditString vxEditString5;
		private VxEditString vxEditString6;
		private VxEditString vxEditString7;
		private VxEditStringMask vxEditStringMask7;
        private VxEditStringMask vxEditStringMask6;
		private VxEditString vxEditString1;
        private VxEditString vxEditString2;
        private VxEditCase vxEditCase8;
		private System.ComponentModel.IContainer components;
        private VxEditRecord vxEditRecord6;
        private VxEditRecord vxEditRecord5;
        private VxEditRecord vxEditRecord8;

        /// <summary>
        /// Backing value for ShowIzm. It starts false, which matches vxEditRecord8 being created
        /// hidden.
        /// </summary>
        private bool _showIzm;

        [ValidatorProperty()]
        public bool ShowIzm
        {
            get { return _showIzm; }
            // OnResize is called with null so the docked layout is recalculated when the status
            // group's 121-pixel height appears or disappears.
            set { _showIzm = value; vxEditRecord8.Visible = value; this.OnResize(null); } 
        }
        
        #region Construction

        public M80001Miner()
		{
			// Этот вызов необходим для поддержки конструктора форм Windows
			//
			InitializeComponent();

		}

        #endregion Construction

        #region IDispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            // This runs whether or not disposing is true, so base cleanup is never skipped.
            base.Dispose( disposing );
        }
        #endregion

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
            this.vxEditString1 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.vxEditRecord6 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecord();
            this.vxEditString8 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.vxEditFIO2 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditFIO();
            this.vxEditStringMask9 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask();
            this.vxEditStringMask8 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask();
            this.vxEditRecord5 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecord();
            this.vxEditString5 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.vxEditString6 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.vxEditString7 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.vxEditStringMask7 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask();
            this.vxEditStringMask6 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask();
            this.vxEditRecord8 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecord();
            this.vxEditString2 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.vxEditCase8 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditCase();
            this.pCaption.SuspendLayout();
            this.Panel.ClientArea.SuspendLayout();
            this.pBlock.SuspendLayout();
            this.vxEditRecord6.SuspendLayout();
            this.vxEditRecord5.SuspendLayout();
            this.vxEditRecord8.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
            this.listBox.Size = new System.Drawing.Size(693, 84);
            // 
            // bAddList
            // 
            this.bAddList.Location = new System.Drawing.Point(842, 36);
            this.bAddList.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
            // 
            // bDeleteList
            // 
            this.bDeleteList.Location = new System.Drawing.Point(842, 73);
            this.bDeleteList.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
            // 
            // pCaption
            // 
            this.pCaption.Margin = new System.Windows.Forms.Padding(12, 9, 12, 9);
            this.pCaption.Size = new System.Drawing.Size(829, 129);
            // 
            // lCaption
            // 
            this.lCaption.Location = new System.Drawing.Point(222, 0);
            this.lCaption.Margin = new System.Windows.Forms.Padding(16, 0, 16, 0);
            this.lCaption.Size = new System.Drawing.Size(521, 32);
            this.lCaption.Text = "Адреса расположения технических средств, используемых для целей майнинга в случае" +
    ",\r\n когда лицо осуществляет майнинг без привлечения оператора майнинговой инфра" +
    "структуры";
            // 
            // Panel.ClientArea
            // 
            this.Panel.ClientArea.Controls.Add(this.vxEditRecord6);
            this.Panel.ClientArea.Controls.Add(this.vxEditRecord5);
            this.Panel.ClientArea.Controls.Add(this.vxEditString1);
            this.Panel.ClientArea.Controls.Add(this.vxEditRecord8);
            // 
            // pBlock
            // 
            this.pBlock.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.pBlock.Size = new System.Drawing.Size(829, 575);
            // 
            // lVxList
            // 
            this.lVxList.Location = new System.Drawing.Point(573, 15);
            this.lVxList.Margin = new System.Windows.Forms.Padding(16, 0, 16, 0);
            this.lVxList.Size = new System.Drawing.Size(256, 18);
            this.lVxList.Text = "Оператор";
            // 
            // lVxForm
            // 
            this.lVxForm.Location = new System.Drawing.Point(743, 0);
            this.lVxForm.Margin = new System.Windows.Forms.Padding(16, 0, 16, 0);
            // 
            // splitter1
            // 
            this.splitter1.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.splitter1.Size = new System.Drawing.Size(829, 3);
            // 
            // vxEditString1
            // 
            this.vxEditString1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditString1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditString1.CanBeEmpty = false;
            this.vxEditString1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.vxEditString1.CSRCaption = "Мощность";
            this.vxEditString1.CSRCaptionInvisible = false;
            this.vxEditString1.CSRCaptionPoint = "1";
            this.vxEditString1.CSRReadOnly = false;
            this.vxEditString1.CSRRecordFieldName = "Power";
            this.vxEditString1.CSRRecordFilterByParent = false;
            this.vxEditString1.CSRRecordFilterByParent2 = false;
            this.vxEditString1.CSRRecordFilterField = "";
            this.vxEditString1.CSRRecordFilterField2 = "";
            this.vxEditString1.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditString1.CSRRecordFilterValue2 = null;
            this.vxEditString1.CSRRecordName = "";
            this.vxEditString1.CSRRecordType = null;
            this.vxEditString1.CSRScipGVxod = false;
            this.vxEditString1.CSRSkipValidate = false;
            this.vxEditString1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditString1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditString1.Location = new System.Drawing.Point(0, 121);
            this.vxEditString1.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditString1.MaxLen = 0;
            this.vxEditString1.Name = "vxEditString1";
            this.vxEditString1.Size = new System.Drawing.Size(812, 33);
            this.vxEditString1.TabIndex = 16;
            // 
            // vxEditRecord6
            // 
            this.vxEditRecord6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditRecord6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditRecord6.BoldChild = false;
            this.vxEditRecord6.CanBeEmpty = true;
            this.vxEditRecord6.Colapsable = true;
            this.vxEditRecord6.Colapsed = false;
            this.vxEditRecord6.Controls.Add(this.vxEditString8);
            this.vxEditRecord6.Controls.Add(this.vxEditFIO2);
            this.vxEditRecord6.Controls.Add(this.vxEditStringMask9);
            this.vxEditRecord6.Controls.Add(this.vxEditStringMask8);
            this.vxEditRecord6.CSRAutoIncrementField = null;
            this.vxEditRecord6.CSRCaption = "Сведения об индивидуальном предпринимателе";
            this.vxEditRecord6.CSRCaptionInvisible = false;
            this.vxEditRecord6.CSRCaptionPoint = "3";
            this.vxEditRecord6.CSRCaptionPointSkip = true;
            this.vxEditRecord6.CSRCaptionPointStart = 0;
            this.vxEditRecord6.CSRReadOnly = false;
            this.vxEditRecord6.CSRRecordFilterByParent = false;
            this.vxEditRecord6.CSRRecordFilterByParent2 = false;
            this.vxEditRecord6.CSRRecordFilterField = "";
            this.vxEditRecord6.CSRRecordFilterField2 = "";
            this.vxEditRecord6.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditRecord6.CSRRecordFilterValue2 = null;
            this.vxEditRecord6.CSRRecordName = "IPObj";
            this.vxEditRecord6.CSRRecordType = "";
            this.vxEditRecord6.CSRScipGVxod = false;
            this.vxEditRecord6.CSRSkipValidate = false;
            this.vxEditRecord6.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditRecord6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditRecord6.Location = new System.Drawing.Point(0, 343);
            this.vxEditRecord6.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditRecord6.Name = "vxEditRecord6";
            this.vxEditRecord6.Size = new System.Drawing.Size(812, 244);
            this.vxEditRecord6.TabIndex = 18;
            // 
            // vxEditString8
            // 
            this.vxEditString8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditString8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditString8.CanBeEmpty = true;
            this.vxEditString8.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.vxEditString8.CSRCaption = "Адрес электронной почты";
            this.vxEditString8.CSRCaptionInvisible = false;
            this.vxEditString8.CSRCaptionPoint = "";
            this.vxEditString8.CSRReadOnly = false;
            this.vxEditString8.CSRRecordFieldName = "Email";
            this.vxEditString8.CSRRecordFilterByParent = false;
            this.vxEditString8.CSRRecordFilterByParent2 = false;
            this.vxEditString8.CSRRecordFilterField = "";
            this.vxEditString8.CSRRecordFilterField2 = "";
            this.vxEditString8.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditString8.CSRRecordFilterValue2 = null;
            this.vxEditString8.CSRRecordName = "";
            this.vxEditString8.CSRRecordType = "";
            this.vxEditString8.CSRScipGVxod = false;
            this.vxEditString8.CSRSkipValidate = false;
            this.vxEditString8.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditString8.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditString8.Location = new System.Drawing.Point(13, 208);
            this.vxEditString8.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditString8.MaxLen = 45;
            this.vxEditString8.Name = "vxEditString8";
            this.vxEditString8.Size = new System.Drawing.Size(799, 33);
            this.vxEditString8.TabIndex = 8;
            this.vxEditString8.Visible = false;
            // 
            // vxEditFIO2
            // 
            this.vxEditFIO2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditFIO2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditFIO2.BoldChild = false;
            this.vxEditFIO2.CanBeEmpty = false;
            this.vxEditFIO2.Colapsable = false;
            this.vxEditFIO2.Colapsed = false;
            this.vxEditFIO2.CSRAutoIncrementField = null;
            this.vxEditFIO2.CSRCaption = "Фамилия, Имя, Отчество физического лица";
            this.vxEditFIO2.CSRCaptionInvisible = false;
            this.vxEditFIO2.CSRCaptionPoint = "";
            this.vxEditFIO2.CSRCaptionPointSkip = false;
            this.vxEditFIO2.CSRCaptionPointStart = 0;
            this.vxEditFIO2.CSRReadOnly = false;
            this.vxEditFIO2.CSRRecordFilterByParent = false;
            this.vxEditFIO2.CSRRecordFilterByParent2 = false;
            this.vxEditFIO2.CSRRecordFilterField = "";
            this.vxEditFIO2.CSRRecordFilterField2 = "";
            this.vxEditFIO2.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditFIO2.CSRRecordFilterValue2 = null;
            this.vxEditFIO2.CSRRecordName = "";
            this.vxEditFIO2.CSRRecordType = "";
            this.vxEditFIO2.CSRScipGVxod = false;
            this.vxEditFIO2.CSRSkipValidate = false;
            this.vxEditFIO2.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditFIO2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditFIO2.Location = new System.Drawing.Point(13, 87);
            this.vxEditFIO2.Margin = new System.Windows.Forms.Padding(6);
            this.vxEditFIO2.Name = "vxEditFIO2";
            this.vxEditFIO2.Size = new System.Drawing.Size(799, 121);
            this.vxEditFIO2.TabIndex = 11;
            // 
            // vxEditStringMask9
            // 
            this.vxEditStringMask9.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditStringMask9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditStringMask9.CanBeEmpty = false;
            this.vxEditStringMask9.CSRCaption = "ИНН";
            this.vxEditStringMask9.CSRCaptionInvisible = false;
            this.vxEditStringMask9.CSRCaptionPoint = "";
            this.vxEditStringMask9.CSRReadOnly = false;
            this.vxEditStringMask9.CSRRecordFieldName = "INN";
            this.vxEditStringMask9.CSRRecordFilterByParent = false;
            this.vxEditStringMask9.CSRRecordFilterByParent2 = false;
            this.vxEditStringMask9.CSRRecordFilterField = "";
            this.vxEditStringMask9.CSRRecordFilterField2 = "";
            this.vxEditStringMask9.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditStringMask9.CSRRecordFilterValue2 = null;
            this.vxEditStringMask9.CSRRecordName = "";
            this.vxEditStringMask9.CSRRecordType = "";
            this.vxEditStringMask9.CSRScipGVxod = false;
            this.vxEditStringMask9.CSRSkipValidate = false;
            this.vxEditStringMask9.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditStringMask9.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditStringMask9.IncludeLiterals = true;
            this.vxEditStringMask9.InputMask = "nnnnnnnnnnnn";
            this.vxEditStringMask9.Location = new System.Drawing.Point(13, 55);
            this.vxEditStringMask9.Margin = new System.Windows.Forms.Padding(6);
            this.vxEditStringMask9.Mask = "nnnnnnnnnnnn";
            this.vxEditStringMask9.Name = "vxEditStringMask9";
            this.vxEditStringMask9.Size = new System.Drawing.Size(799, 32);
            this.vxEditStringMask9.TabIndex = 9;
            this.vxEditStringMask9.TextBoxLeft = 229;
            // 
            // vxEditStringMask8
            // 
            this.vxEditStringMask8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditStringMask8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditStringMask8.CanBeEmpty = false;
            this.vxEditStringMask8.CSRCaption = "ОГРНИП";
            this.vxEditStringMask8.CSRCaptionInvisible = false;
            this.vxEditStringMask8.CSRCaptionPoint = "";
            this.vxEditStringMask8.CSRReadOnly = false;
            this.vxEditStringMask8.CSRRecordFieldName = "OGRNIP";
            this.vxEditStringMask8.CSRRecordFilterByParent = false;
            this.vxEditStringMask8.CSRRecordFilterByParent2 = false;
            this.vxEditStringMask8.CSRRecordFilterField = "";
            this.vxEditStringMask8.CSRRecordFilterField2 = "";
            this.vxEditStringMask8.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditStringMask8.CSRRecordFilterValue2 = null;
            this.vxEditStringMask8.CSRRecordName = "";
            this.vxEditStringMask8.CSRRecordType = null;
            this.vxEditStringMask8.CSRScipGVxod = false;
            this.vxEditStringMask8.CSRSkipValidate = false;
            this.vxEditStringMask8.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditStringMask8.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditStringMask8.IncludeLiterals = true;
            this.vxEditStringMask8.InputMask = "nnnnnnnnnnnnnnn";
            this.vxEditStringMask8.Location = new System.Drawing.Point(13, 23);
            this.vxEditStringMask8.Margin = new System.Windows.Forms.Padding(6);
            this.vxEditStringMask8.Mask = "nnnnnnnnnnnnnnn";
            this.vxEditStringMask8.Name = "vxEditStringMask8";
            this.vxEditStringMask8.Size = new System.Drawing.Size(799, 32);
            this.vxEditStringMask8.TabIndex = 10;
            this.vxEditStringMask8.TextBoxLeft = 229;
            // 
            // vxEditRecord5
            // 
            this.vxEditRecord5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditRecord5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditRecord5.BoldChild = false;
            this.vxEditRecord5.CanBeEmpty = true;
            this.vxEditRecord5.Colapsable = true;
            this.vxEditRecord5.Colapsed = false;
            this.vxEditRecord5.Controls.Add(this.vxEditString5);
            this.vxEditRecord5.Controls.Add(this.vxEditString6);
            this.vxEditRecord5.Controls.Add(this.vxEditString7);
            this.vxEditRecord5.Controls.Add(this.vxEditStringMask7);
            this.vxEditRecord5.Controls.Add(this.vxEditStringMask6);
            this.vxEditRecord5.CSRAutoIncrementField = null;
            this.vxEditRecord5.CSRCaption = "Сведения о юридическом лице";
            this.vxEditRecord5.CSRCaptionInvisible = false;
            this.vxEditRecord5.CSRCaptionPoint = "2";
            this.vxEditRecord5.CSRCaptionPointSkip = true;
            this.vxEditRecord5.CSRCaptionPointStart = 0;
            this.vxEditRecord5.CSRReadOnly = false;
            this.vxEditRecord5.CSRRecordFilterByParent = false;
            this.vxEditRecord5.CSRRecordFilterByParent2 = false;
            this.vxEditRecord5.CSRRecordFilterField = "";
            this.vxEditRecord5.CSRRecordFilterField2 = "";
            this.vxEditRecord5.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditRecord5.CSRRecordFilterValue2 = null;
            this.vxEditRecord5.CSRRecordName = "ULObj";
            this.vxEditRecord5.CSRRecordType = "";
            this.vxEditRecord5.CSRScipGVxod = false;
            this.vxEditRecord5.CSRSkipValidate = false;
            this.vxEditRecord5.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditRecord5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditRecord5.Location = new System.Drawing.Point(0, 154);
            this.vxEditRecord5.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditRecord5.Name = "vxEditRecord5";
            this.vxEditRecord5.Size = new System.Drawing.Size(812, 189);
            this.vxEditRecord5.TabIndex = 17;
            // 
            // vxEditString5
            // 
            this.vxEditString5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditString5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditString5.CanBeEmpty = true;
            this.vxEditString5.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.vxEditString5.CSRCaption = "Адрес электронной почты";
            this.vxEditString5.CSRCaptionInvisible = false;
            this.vxEditString5.CSRCaptionPoint = "";
            this.vxEditString5.CSRReadOnly = false;
            this.vxEditString5.CSRRecordFieldName = "Email";
            this.vxEditString5.CSRRecordFilterByParent = false;
            this.vxEditString5.CSRRecordFilterByParent2 = false;
            this.vxEditString5.CSRRecordFilterField = "";
            this.vxEditString5.CSRRecordFilterField2 = "";
            this.vxEditString5.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditString5.CSRRecordFilterValue2 = null;
            this.vxEditString5.CSRRecordName = "";
            this.vxEditString5.CSRRecordType = "";
            this.vxEditString5.CSRScipGVxod = false;
            this.vxEditString5.CSRSkipValidate = false;
            this.vxEditString5.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditString5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditString5.Location = new System.Drawing.Point(13, 153);
            this.vxEditString5.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditString5.MaxLen = 45;
            this.vxEditString5.Name = "vxEditString5";
            this.vxEditString5.Size = new System.Drawing.Size(799, 33);
            this.vxEditString5.TabIndex = 7;
            this.vxEditString5.Visible = false;
            // 
            // vxEditString6
            // 
            this.vxEditString6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditString6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditString6.CanBeEmpty = true;
            this.vxEditString6.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.vxEditString6.CSRCaption = "Наименованию ЮЛ сокр";
            this.vxEditString6.CSRCaptionInvisible = false;
            this.vxEditString6.CSRCaptionPoint = "";
            this.vxEditString6.CSRReadOnly = false;
            this.vxEditString6.CSRRecordFieldName = "NameC";
            this.vxEditString6.CSRRecordFilterByParent = false;
            this.vxEditString6.CSRRecordFilterByParent2 = false;
            this.vxEditString6.CSRRecordFilterField = "";
            this.vxEditString6.CSRRecordFilterField2 = "";
            this.vxEditString6.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditString6.CSRRecordFilterValue2 = null;
            this.vxEditString6.CSRRecordName = "";
            this.vxEditString6.CSRRecordType = null;
            this.vxEditString6.CSRScipGVxod = false;
            this.vxEditString6.CSRSkipValidate = false;
            this.vxEditString6.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditString6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditString6.Location = new System.Drawing.Point(13, 120);
            this.vxEditString6.Margin = new System.Windows.Forms.Padding(6);
            this.vxEditString6.MaxLen = 0;
            this.vxEditString6.Name = "vxEditString6";
            this.vxEditString6.Size = new System.Drawing.Size(799, 33);
            this.vxEditString6.TabIndex = 6;
            // 
            // vxEditString7
            // 
            this.vxEditString7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditString7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditString7.CanBeEmpty = true;
            this.vxEditString7.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.vxEditString7.CSRCaption = "Наименованию ЮЛ";
            this.vxEditString7.CSRCaptionInvisible = false;
            this.vxEditString7.CSRCaptionPoint = "";
            this.vxEditString7.CSRReadOnly = false;
            this.vxEditString7.CSRRecordFieldName = "NameP";
            this.vxEditString7.CSRRecordFilterByParent = false;
            this.vxEditString7.CSRRecordFilterByParent2 = false;
            this.vxEditString7.CSRRecordFilterField = "";
            this.vxEditString7.CSRRecordFilterField2 = "";
            this.vxEditString7.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditString7.CSRRecordFilterValue2 = null;
            this.vxEditString7.CSRRecordName = "";
            this.vxEditString7.CSRRecordType = null;
            this.vxEditString7.CSRScipGVxod = false;
            this.vxEditString7.CSRSkipValidate = false;
            this.vxEditString7.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditString7.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditString7.Location = new System.Drawing.Point(13, 87);
            this.vxEditString7.Margin = new System.Windows.Forms.Padding(6);
            this.vxEditString7.MaxLen = 0;
            this.vxEditString7.Name = "vxEditString7";
            this.vxEditString7.Size = new System.Drawing.Size(799, 33);
            this.vxEditString7.TabIndex = 5;
            // 
            // vxEditStringMask7
            // 
            this.vxEditStringMask7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditStringMask7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditStringMask7.CanBeEmpty = false;
            this.vxEditStringMask7.CSRCaption = "ИНН";
            this.vxEditStringMask7.CSRCaptionInvisible = false;
            this.vxEditStringMask7.CSRCaptionPoint = "";
            this.vxEditStringMask7.CSRReadOnly = false;
            this.vxEditStringMask7.CSRRecordFieldName = "INN";
            this.vxEditStringMask7.CSRRecordFilterByParent = false;
            this.vxEditStringMask7.CSRRecordFilterByParent2 = false;
            this.vxEditStringMask7.CSRRecordFilterField = "";
            this.vxEditStringMask7.CSRRecordFilterField2 = "";
            this.vxEditStringMask7.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditStringMask7.CSRRecordFilterValue2 = null;
            this.vxEditStringMask7.CSRRecordName = "";
            this.vxEditStringMask7.CSRRecordType = "";
            this.vxEditStringMask7.CSRScipGVxod = false;
            this.vxEditStringMask7.CSRSkipValidate = false;
            this.vxEditStringMask7.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditStringMask7.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditStringMask7.IncludeLiterals = true;
            this.vxEditStringMask7.InputMask = "nnnnnnnnnn";
            this.vxEditStringMask7.Location = new System.Drawing.Point(13, 55);
            this.vxEditStringMask7.Margin = new System.Windows.Forms.Padding(6);
            this.vxEditStringMask7.Mask = "nnnnnnnnnn";
            this.vxEditStringMask7.Name = "vxEditStringMask7";
            this.vxEditStringMask7.Size = new System.Drawing.Size(799, 32);
            this.vxEditStringMask7.TabIndex = 8;
            this.vxEditStringMask7.TextBoxLeft = 229;
            // 
            // vxEditStringMask6
            // 
            this.vxEditStringMask6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditStringMask6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditStringMask6.CanBeEmpty = false;
            this.vxEditStringMask6.CSRCaption = "ОГРН";
            this.vxEditStringMask6.CSRCaptionInvisible = false;
            this.vxEditStringMask6.CSRCaptionPoint = "";
            this.vxEditStringMask6.CSRReadOnly = false;
            this.vxEditStringMask6.CSRRecordFieldName = "OGRN";
            this.vxEditStringMask6.CSRRecordFilterByParent = false;
            this.vxEditStringMask6.CSRRecordFilterByParent2 = false;
            this.vxEditStringMask6.CSRRecordFilterField = "";
            this.vxEditStringMask6.CSRRecordFilterField2 = "";
            this.vxEditStringMask6.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditStringMask6.CSRRecordFilterValue2 = null;
            this.vxEditStringMask6.CSRRecordName = "";
            this.vxEditStringMask6.CSRRecordType = null;
            this.vxEditStringMask6.CSRScipGVxod = false;
            this.vxEditStringMask6.CSRSkipValidate = false;
            this.vxEditStringMask6.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditStringMask6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditStringMask6.IncludeLiterals = true;
            this.vxEditStringMask6.InputMask = "nnnnnnnnnnnnn";
            this.vxEditStringMask6.Location = new System.Drawing.Point(13, 23);
            this.vxEditStringMask6.Margin = new System.Windows.Forms.Padding(6);
            this.vxEditStringMask6.Mask = "nnnnnnnnnnnnn";
            this.vxEditStringMask6.Name = "vxEditStringMask6";
            this.vxEditStringMask6.Size = new System.Drawing.Size(799, 32);
            this.vxEditStringMask6.TabIndex = 9;
            this.vxEditStringMask6.TextBoxLeft = 229;
            // 
            // vxEditRecord8
            // 
            this.vxEditRecord8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditRecord8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditRecord8.BoldChild = false;
            this.vxEditRecord8.CanBeEmpty = true;
            this.vxEditRecord8.Colapsable = false;
            this.vxEditRecord8.Colapsed = false;
            this.vxEditRecord8.Controls.Add(this.vxEditString2);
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
            this.vxEditRecord8.Size = new System.Drawing.Size(812, 121);
            this.vxEditRecord8.TabIndex = 19;
            this.vxEditRecord8.Visible = false;
            // 
            // vxEditString2
            // 
            this.vxEditString2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditString2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditString2.CanBeEmpty = true;
            this.vxEditString2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.vxEditString2.CSRCaption = "Информация об имеющемся \r\nобъекте ";
            this.vxEditString2.CSRCaptionInvisible = false;
            this.vxEditString2.CSRCaptionPoint = "";
            this.vxEditString2.CSRReadOnly = true;
            this.vxEditString2.CSRRecordFieldName = "DescObjBef";
            this.vxEditString2.CSRRecordFilterByParent = false;
            this.vxEditString2.CSRRecordFilterByParent2 = false;
            this.vxEditString2.CSRRecordFilterField = "";
            this.vxEditString2.CSRRecordFilterField2 = "";
            this.vxEditString2.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditString2.CSRRecordFilterValue2 = null;
            this.vxEditString2.CSRRecordName = "";
            this.vxEditString2.CSRRecordType = null;
            this.vxEditString2.CSRScipGVxod = false;
            this.vxEditString2.CSRSkipValidate = false;
            this.vxEditString2.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditString2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditString2.Location = new System.Drawing.Point(1, 73);
            this.vxEditString2.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditString2.MaxLen = 0;
            this.vxEditString2.Name = "vxEditString2";
            this.vxEditString2.Size = new System.Drawing.Size(811, 45);
            this.vxEditString2.TabIndex = 15;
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
            this.vxEditCase8.Size = new System.Drawing.Size(811, 72);
            this.vxEditCase8.TabIndex = 14;
            // 
            // M80001Miner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CSRCaption = "Адреса расположения технических средств, используемых для целей майнинга в случае" +
    ",\r\n когда лицо осуществляет майнинг без привлечения оператора майнинговой инфра" +
    "структуры";
            this.CSRRecordName = "Miner";
            this.CSRRecordType = "CSRObjectOperator";
            this.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.Name = "M80001Miner";
            this.Size = new System.Drawing.Size(829, 707);
            this.VxList = "Оператор";
            this.pCaption.ResumeLayout(false);
            this.pCaption.PerformLayout();
            this.Panel.ClientArea.ResumeLayout(false);
            this.pBlock.ResumeLayout(false);
            this.vxEditRecord6.ResumeLayout(false);
            this.vxEditRecord6.PerformLayout();
            this.vxEditRecord5.ResumeLayout(false);
            this.vxEditRecord5.PerformLayout();
            this.vxEditRecord8.ResumeLayout(false);
            this.vxEditRecord8.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
     
}
