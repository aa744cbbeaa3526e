namespace Ixrivo.Lorrara.Rmo.VxEditForms {
    partial class VxEditULFullRmo {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.eNamep = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditText();
            this.eNameC = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditText();
            this.eDomen = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.eMail = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.eURL = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
            this.eInn = new Ixrivo.Lorrara.Rmo.VxEditForms.VxEditINNRmo();
            this.eOgrn = new Ixrivo.Lorrara.Rmo.VxEditForms.VxEditGRNRmo();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(20, 6);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(6);
            // 
            // lCaption
            // 
            this.lCaption.Font = new System.Drawing.Font("Arial Narrow", 9.75F);
            this.lCaption.Location = new System.Drawing.Point(20, 5);
            this.lCaption.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lCaption.Size = new System.Drawing.Size(215, 22);
            this.lCaption.Text = "Сведения о юридическом лице";
            // 
            // lPoint
            // 
            this.lPoint.Location = new System.Drawing.Point(2, 6);
            this.lPoint.Margin = new System.Windows.Forms.Padding(1, 0, 6, 0);
            this.lPoint.Text = "2";
            // 
            // eNamep
            // 
            this.eNamep.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eNamep.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.eNamep.CanBeEmpty = true;
            this.eNamep.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.eNamep.CSRCaption = "Полное наименование ЮЛ";
            this.eNamep.CSRCaptionInvisible = false;
            this.eNamep.CSRCaptionPoint = "";
            this.eNamep.CSRReadOnly = false;
            this.eNamep.CSRRecordFieldName = "NameP";
            this.eNamep.CSRRecordFilterByParent = false;
            this.eNamep.CSRRecordFilterByParent2 = false;
            this.eNamep.CSRRecordFilterField = "";
            this.eNamep.CSRRecordFilterField2 = "";
            this.eNamep.CSRRecordFilterValue1 = 0;
            this.eNamep.CSRRecordFilterValue2 = null;
            this.eNamep.CSRRecordName = "";
            this.eNamep.CSRRecordType = null;
            this.eNamep.CSRScipGVxod = false;
            this.eNamep.CSRSkipValidate = false;
            this.eNamep.Dock = System.Windows.Forms.DockStyle.Top;
            this.eNamep.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.eNamep.Location = new System.Drawing.Point(17, 30);
            this.eNamep.Margin = new System.Windows.Forms.Padding(5);
            this.eNamep.MaxLength = 1000;
            this.eNamep.Name = "eNamep";
            this.eNamep.Size = new System.Drawing.Size(1347, 93);
            this.eNamep.TabIndex = 46;
            // 
            // eNameC
            // 
            this.eNameC.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eNameC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.eNameC.CanBeEmpty = true;
            this.eNameC.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.eNameC.CSRCaption = "Сокращенное наименование ЮЛ";
            this.eNameC.CSRCaptionInvisible = false;
            this.eNameC.CSRCaptionPoint = "";
            this.eNameC.CSRReadOnly = false;
            this.eNameC.CSRRecordFieldName = "NameC";
            this.eNameC.CSRRecordFilterByParent = false;
            this.eNameC.CSRRecordFilterByParent2 = false;
            this.eNameC.CSRRecordFilterField = "";
            this.eNameC.CSRRecordFilterField2 = "";
            this.eNameC.CSRRecordFilterValue1 = 0;
            this.eNameC.CSRRecordFilterValue2 = null;
            this.eNameC.CSRRecordName = "";
            this.eNameC.CSRRecordType = null;
            this.eNameC.CSRScipGVxod = false;
            this.eNameC.CSRSkipValidate = false;
            this.eNameC.Dock = System.Windows.Forms.DockStyle.Top;
            this.eNameC.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.eNameC.Location = new System.Drawing.Point(17, 123);
            this.eNameC.Margin = new System.Windows.Forms.Padding(5);
            this.eNameC.MaxLength = 500;
            this.eNameC.Name = "eNameC";
            this.eNameC.Size = new System.Drawing.Size(1347, 93);
            this.eNameC.TabIndex = 47;
            // 
            // eDomen
            // 
            this.eDomen.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eDomen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.eDomen.CanBeEmpty = true;
            this.eDomen.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.eDomen.CSRCaption = "Доменное имя";
            this.eDomen.CSRCaptionInvisible = false;
            this.eDomen.CSRCaptionPoint = "";
            this.eDomen.CSRReadOnly = false;
            this.eDomen.CSRRecordFieldName = "DomenName";
            this.eDomen.CSRRecordFilterByParent = false;
            this.eDomen.CSRRecordFilterByParent2 = false;
            this.eDomen.CSRRecordFilterField = "";
            this.eDomen.CSRRecordFilterField2 = "";
            this.eDomen.CSRRecordFilterValue1 = 0;
            this.eDomen.CSRRecordFilterValue2 = null;
            this.eDomen.CSRRecordName = "";
            this.eDomen.CSRRecordType = null;
            this.eDomen.CSRScipGVxod = false;
            this.eDomen.CSRSkipValidate = false;
            this.eDomen.Dock = System.Windows.Forms.DockStyle.Top;
            this.eDomen.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.eDomen.Location = new System.Drawing.Point(17, 355);
            this.eDomen.Margin = new System.Windows.Forms.Padding(5);
            this.eDomen.MaxLen = 0;
            this.eDomen.Name = "eDomen";
            this.eDomen.Size = new System.Drawing.Size(1347, 39);
            this.eDomen.TabIndex = 48;
            // 
            // eMail
            // 
            this.eMail.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eMail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.eMail.CanBeEmpty = true;
            this.eMail.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.eMail.CSRCaption = "Адрес электронной почты";
            this.eMail.CSRCaptionInvisible = false;
            this.eMail.CSRCaptionPoint = "";
            this.eMail.CSRReadOnly = false;
            this.eMail.CSRRecordFieldName = "Email";
            this.eMail.CSRRecordFilterByParent = false;
            this.eMail.CSRRecordFilterByParent2 = false;
            this.eMail.CSRRecordFilterField = "";
            this.eMail.CSRRecordFilterField2 = "";
            this.eMail.CSRRecordFilterValue1 = 0;
            this.eMail.CSRRecordFilterValue2 = null;
            this.eMail.CSRRecordName = "";
            this.eMail.CSRRecordType = null;
            this.eMail.CSRScipGVxod = false;
            this.eMail.CSRSkipValidate = false;
            this.eMail.Dock = System.Windows.Forms.DockStyle.Top;
            this.eMail.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.eMail.Location = new System.Drawing.Point(17, 304);
            this.eMail.Margin = new System.Windows.Forms.Padding(5);
            this.eMail.MaxLen = 0;
            this.eMail.Name = "eMail";
            this.eMail.Size = new System.Drawing.Size(1347, 51);
            this.eMail.TabIndex = 49;
            // 
            // eURL
            // 
            this.eURL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eURL.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.eURL.CanBeEmpty = true;
            this.eURL.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.eURL.CSRCaption = "Страница сайта ";
            this.eURL.CSRCaptionInvisible = false;
            this.eURL.CSRCaptionPoint = "";
            this.eURL.CSRReadOnly = false;
            this.eURL.CSRRecordFieldName = "Site";
            this.eURL.CSRRecordFilterByParent = false;
            this.eURL.CSRRecordFilterByParent2 = false;
            this.eURL.CSRRecordFilterField = "";
            this.eURL.CSRRecordFilterField2 = "";
            this.eURL.CSRRecordFilterValue1 = 0;
            this.eURL.CSRRecordFilterValue2 = null;
            this.eURL.CSRRecordName = "";
            this.eURL.CSRRecordType = null;
            this.eURL.CSRScipGVxod = false;
            this.eURL.CSRSkipValidate = false;
            this.eURL.Dock = System.Windows.Forms.DockStyle.Top;
            this.eURL.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.eURL.Location = new System.Drawing.Point(17, 394);
            this.eURL.Margin = new System.Windows.Forms.Padding(5);
            this.eURL.MaxLen = 0;
            this.eURL.Name = "eURL";
            this.eURL.Size = new System.Drawing.Size(1347, 42);
            this.eURL.TabIndex = 50;
            // 
            // eInn
            // 
            this.eInn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eInn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.eInn.CanBeEmpty = false;
            this.eInn.CSRCaption = "ИНН";
            this.eInn.CSRCaptionInvisible = false;
            this.eInn.CSRCaptionPoint = "";
            this.eInn.CSRReadOnly = false;
            this.eInn.CSRRecordFieldName = "INN";
            this.eInn.CSRRecordFilterByParent = false;
            this.eInn.CSRRecordFilterByParent2 = false;
            this.eInn.CSRRecordFilterField = "";
            this.eInn.CSRRecordFilterField2 = "";
            this.eInn.CSRRecordFilterValue1 = 0;
            this.eInn.CSRRecordFilterValue2 = null;
            this.eInn.CSRRecordName = "";
            this.eInn.CSRRecordType = null;
            this.eInn.CSRScipGVxod = false;
            this.eInn.CSRSkipValidate = false;
            this.eInn.Dock = System.Windows.Forms.DockStyle.Top;
            this.eInn.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.eInn.IncludeLiterals = true;
            this.eInn.InputMask = "nnnnnnnnnn";
            this.eInn.Location = new System.Drawing.Point(17, 260);
            this.eInn.Margin = new System.Windows.Forms.Padding(5);
            this.eInn.Mask = "nnnnnnnnnn";
            this.eInn.Name = "eInn";
            this.eInn.Size = new System.Drawing.Size(1347, 44);
            this.eInn.TabIndex = 45;
            this.eInn.TextBoxLeft = 183;
            // 
            // eOgrn
            // 
            this.eOgrn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eOgrn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.eOgrn.CanBeEmpty = false;
            this.eOgrn.CSRCaption = "ОГРН";
            this.eOgrn.CSRCaptionInvisible = false;
            this.eOgrn.CSRCaptionPoint = "";
            this.eOgrn.CSRReadOnly = false;
            this.eOgrn.CSRRecordFieldName = "OGRN";
            this.eOgrn.CSRRecordFilterByParent = false;
            this.eOgrn.CSRRecordFilterByParent2 = false;
            this.eOgrn.CSRRecordFilterField = "";
            this.eOgrn.CSRRecordFilterField2 = "";
            this.eOgrn.CSRRecordFilterValue1 = 0;
            this.eOgrn.CSRRecordFilterValue2 = null;
            this.eOgrn.CSRRecordName = "";
            this.eOgrn.CSRRecordType = null;
            this.eOgrn.CSRScipGVxod = false;
            this.eOgrn.CSRSkipValidate = false;
            this.eOgrn.Dock = System.Windows.Forms.DockStyle.Top;
            this.eOgrn.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.eOgrn.IncludeLiterals = true;
            this.eOgrn.InputMask = "nnnnnnnnnnnnn";
            this.eOgrn.Location = new System.Drawing.Point(17, 216);
            this.eOgrn.Margin = new System.Windows.Forms.Padding(5);
            this.eOgrn.Mask = "nnnnnnnnnnnnn";
            this.eOgrn.Name = "eOgrn";
            this.eOgrn.Size = new System.Drawing.Size(1347, 44);
            this.eOgrn.TabIndex = 44;
            this.eOgrn.TextBoxLeft = 183;
            // 
            // VxEditULFullRmo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 19F);
            this.Controls.Add(this.eURL);
            this.Controls.Add(this.eDomen);
            this.Controls.Add(this.eMail);
            this.Controls.Add(this.eInn);
            this.Controls.Add(this.eOgrn);
            this.Controls.Add(this.eNameC);
            this.Controls.Add(this.eNamep);
            this.CSRCaption = "Сведения о юридическом лице";
            this.CSRCaptionPoint = "2";
            this.CSRCaptionPointSkip = true;
            this.CSRRecordName = "ULObj";
            this.CSRRecordType = "CSRObjectOperator";
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "VxEditULFullRmo";
            this.Size = new System.Drawing.Size(1364, 439);
            this.Controls.SetChildIndex(this.eNamep, 0);
            this.Controls.SetChildIndex(this.eNameC, 0);
            this.Controls.SetChildIndex(this.checkBox1, 0);
            this.Controls.SetChildIndex(this.lPoint, 0);
            this.Controls.SetChildIndex(this.lCaption, 0);
            this.Controls.SetChildIndex(this.eOgrn, 0);
            this.Controls.SetChildIndex(this.eInn, 0);
            this.Controls.SetChildIndex(this.eMail, 0);
            this.Controls.SetChildIndex(this.eDomen, 0);
            this.Controls.SetChildIndex(this.eURL, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Csr.VxEditControls16.VxEditText eNamep;
        private VxEditINNRmo eInn;
        private VxEditGRNRmo eOgrn;
        private Csr.VxEditControls16.VxEditText eNameC;
        private Csr.VxEditControls16.VxEditString eDomen;
        private Csr.VxEditControls16.VxEditString eMail;
        private Csr.VxEditControls16.VxEditString eURL;
    }
}
