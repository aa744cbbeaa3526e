namespace Ixrivo.Lorrara.Rmo.VxEditForms.FormList
{
    public class VxListPointAttach : Csr.VxEditControls16.VxEditListTable
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public VxListPointAttach()
        {
            InitializeComponent();
        }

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
            this.vxEditRecord3 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecord();
            this.vxEditStringMask5 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask();
            this.vxEditTochkaPost1 = new Ixrivo.Lorrara.Rmo.VxEditForms.FormList.VxEditTochkaPost();
            this.pCaption.SuspendLayout();
            this.Panel.ClientArea.SuspendLayout();
            this.pBlock.SuspendLayout();
            this.vxEditRecord3.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.Size = new System.Drawing.Size(655, 84);
            // 
            // bAddList
            // 
            this.bAddList.Location = new System.Drawing.Point(766, 36);
            // 
            // bDeleteList
            // 
            this.bDeleteList.Location = new System.Drawing.Point(766, 73);
            // 
            // pCaption
            // 
            this.pCaption.Size = new System.Drawing.Size(791, 129);
            // 
            // lCaption
            // 
            this.lCaption.Location = new System.Drawing.Point(444, 0);
            this.lCaption.Size = new System.Drawing.Size(0, 16);
            this.lCaption.Text = "";
            // 
            // Panel.ClientArea
            // 
            this.Panel.ClientArea.Controls.Add(this.vxEditTochkaPost1);
            this.Panel.ClientArea.Controls.Add(this.vxEditRecord3);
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
            this.vxEditRecord3.CSRCaption = "Максимальная мощность технических и программно-аппаратных средств, используемых " +
    "для целей майнинга (кВт)";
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
            this.vxEditRecord3.Location = new System.Drawing.Point(0, 0);
            this.vxEditRecord3.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditRecord3.Name = "vxEditRecord3";
            this.vxEditRecord3.Size = new System.Drawing.Size(791, 58);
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
            this.vxEditStringMask5.Size = new System.Drawing.Size(778, 32);
            this.vxEditStringMask5.TabIndex = 6;
            this.vxEditStringMask5.TextBoxLeft = 183;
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
            this.vxEditTochkaPost1.CSRRecordName = "PointAttach";
            this.vxEditTochkaPost1.CSRRecordType = "CSRObjectMiner";
            this.vxEditTochkaPost1.CSRScipGVxod = false;
            this.vxEditTochkaPost1.CSRSkipValidate = false;
            this.vxEditTochkaPost1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditTochkaPost1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditTochkaPost1.Location = new System.Drawing.Point(0, 58);
            this.vxEditTochkaPost1.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditTochkaPost1.Name = "vxEditTochkaPost1";
            this.vxEditTochkaPost1.ShowIzm = true;
            this.vxEditTochkaPost1.ShowPower = false;
            this.vxEditTochkaPost1.Size = new System.Drawing.Size(791, 249);
            this.vxEditTochkaPost1.TabIndex = 16;
            // 
            // VxListPointAttach
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CSRAutoIncrementField = "Num";
            this.CSRCaption = "";
            this.CSRRecordName = "MiningInfrSobstv";
            this.CSRRecordType = "CSRObjectMiner";
            this.Name = "VxListPointAttach";
            this.Size = new System.Drawing.Size(791, 743);
            this.VxList = "Адр. Собств";
            this.pCaption.ResumeLayout(false);
            this.pCaption.PerformLayout();
            this.Panel.ClientArea.ResumeLayout(false);
            this.pBlock.ResumeLayout(false);
            this.vxEditRecord3.ResumeLayout(false);
            this.vxEditRecord3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Csr.VxEditControls16.VxEditRecord vxEditRecord3;
        private Csr.VxEditControls16.VxEditStringMask vxEditStringMask5;
        private VxEditTochkaPost vxEditTochkaPost1;
    }
}
