using System.ComponentModel;

namespace Ixrivo.Lorrara.Rmo.VxEditForms
{
    public partial class VxEditULNameRmo
    {
        private IContainer components = null;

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
            this.eNamep = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditText();
            this.eInn = new Ixrivo.Lorrara.Rmo.VxEditForms.VxEditINNRmo();
            this.eOgrn = new Ixrivo.Lorrara.Rmo.VxEditForms.VxEditGRNRmo();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            // 
            // lCaption
            // 
            this.lCaption.Font = new System.Drawing.Font("Arial Narrow", 9.75F);
            this.lCaption.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lCaption.Size = new System.Drawing.Size(163, 16);
            this.lCaption.Text = "Сведения о юридическом лице";
            // 
            // lPoint
            // 
            this.lPoint.Margin = new System.Windows.Forms.Padding(1, 0, 5, 0);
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
            this.eNamep.CSRRecordFilterValue1 = ((long)(0));
            this.eNamep.CSRRecordFilterValue2 = null;
            this.eNamep.CSRRecordName = "";
            this.eNamep.CSRRecordType = null;
            this.eNamep.CSRScipGVxod = false;
            this.eNamep.CSRSkipValidate = false;
            this.eNamep.Dock = System.Windows.Forms.DockStyle.Top;
            this.eNamep.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.eNamep.Location = new System.Drawing.Point(13, 23);
            this.eNamep.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.eNamep.MaxLength = 1000;
            this.eNamep.Name = "eNamep";
            this.eNamep.Size = new System.Drawing.Size(2740, 50);
            this.eNamep.TabIndex = 46;
            // 
            // eInn
            // 
            this.eInn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eInn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.eInn.CanBeEmpty = true;
            this.eInn.CSRCaption = "ИНН";
            this.eInn.CSRCaptionInvisible = false;
            this.eInn.CSRCaptionPoint = "";
            this.eInn.CSRReadOnly = false;
            this.eInn.CSRRecordFieldName = "INN";
            this.eInn.CSRRecordFilterByParent = false;
            this.eInn.CSRRecordFilterByParent2 = false;
            this.eInn.CSRRecordFilterField = "";
            this.eInn.CSRRecordFilterField2 = "";
            this.eInn.CSRRecordFilterValue1 = ((long)(0));
            this.eInn.CSRRecordFilterValue2 = null;
            this.eInn.CSRRecordName = "";
            this.eInn.CSRRecordType = null;
            this.eInn.CSRScipGVxod = false;
            this.eInn.CSRSkipValidate = false;
            this.eInn.Dock = System.Windows.Forms.DockStyle.Top;
            this.eInn.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.eInn.IncludeLiterals = true;
            this.eInn.InputMask = "nnnnnnnnnn";
            this.eInn.Location = new System.Drawing.Point(13, 109);
            this.eInn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.eInn.Mask = "nnnnnnnnnn";
            this.eInn.Name = "eInn";
            this.eInn.Size = new System.Drawing.Size(2740, 36);
            this.eInn.TabIndex = 45;
            this.eInn.TextBoxLeft = 183;
            // 
            // eOgrn
            // 
            this.eOgrn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eOgrn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.eOgrn.CanBeEmpty = true;
            this.eOgrn.CSRCaption = "ОГРН";
            this.eOgrn.CSRCaptionInvisible = false;
            this.eOgrn.CSRCaptionPoint = "";
            this.eOgrn.CSRReadOnly = false;
            this.eOgrn.CSRRecordFieldName = "OGRN";
            this.eOgrn.CSRRecordFilterByParent = false;
            this.eOgrn.CSRRecordFilterByParent2 = false;
            this.eOgrn.CSRRecordFilterField = "";
            this.eOgrn.CSRRecordFilterField2 = "";
            this.eOgrn.CSRRecordFilterValue1 = ((long)(0));
            this.eOgrn.CSRRecordFilterValue2 = null;
            this.eOgrn.CSRRecordName = "";
            this.eOgrn.CSRRecordType = null;
            this.eOgrn.CSRScipGVxod = false;
            this.eOgrn.CSRSkipValidate = false;
            this.eOgrn.Dock = System.Windows.Forms.DockStyle.Top;
            this.eOgrn.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.eOgrn.IncludeLiterals = true;
            this.eOgrn.InputMask = "nnnnnnnnnnnnn";
            this.eOgrn.Location = new System.Drawing.Point(13, 73);
            this.eOgrn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.eOgrn.Mask = "nnnnnnnnnnnnn";
            this.eOgrn.Name = "eOgrn";
            this.eOgrn.Size = new System.Drawing.Size(2740, 36);
            this.eOgrn.TabIndex = 44;
            this.eOgrn.TextBoxLeft = 183;
            // 
            // VxEditULNameRmo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.Controls.Add(this.eInn);
            this.Controls.Add(this.eOgrn);
            this.Controls.Add(this.eNamep);
            this.CSRCaption = "Сведения о юридическом лице";
            this.CSRCaptionPoint = "2";
            this.CSRCaptionPointSkip = true;
            this.CSRRecordName = "ULObj";
            this.CSRRecordType = "CSRObjectMiner";
            this.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.Name = "VxEditULNameRmo";
            this.Size = new System.Drawing.Size(2753, 148);
            this.Controls.SetChildIndex(this.eNamep, 0);
            this.Controls.SetChildIndex(this.checkBox1, 0);
            this.Controls.SetChildIndex(this.lPoint, 0);
            this.Controls.SetChildIndex(this.lCaption, 0);
            this.Controls.SetChildIndex(this.eOgrn, 0);
            this.Controls.SetChildIndex(this.eInn, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Ixrivo.Lorrara.Csr.VxEditControls16.VxEditText eNamep;
        private Ixrivo.Lorrara.Rmo.VxEditForms.VxEditINNRmo eInn;
        private Ixrivo.Lorrara.Rmo.VxEditForms.VxEditGRNRmo eOgrn;
    }
}
