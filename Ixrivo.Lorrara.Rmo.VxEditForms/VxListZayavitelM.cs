/*
 * Builds a WinForms editor section for applicant details bound to record GOtpr. It stacks a choice
 * of applicant kind, a legal-entity block, an individual block and a contact record. ShowVid shows
 * or hides the choice.
 */
using Ixrivo.Lorrara.Csr.VxEditControls16;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Ixrivo.Lorrara.Csr.CsrValidate;

namespace Ixrivo.Lorrara.Rmo.VxEditForms
{
	public class VxListZayavitelM : Ixrivo.Lorrara.Csr.VxEditControls16.VxEditListTable
	{
		private VxEditFLShortRmo vxEditFLShortRmo1;
		private VxEditULNameRmo vxEditULNameRmo1;
		private bool _showVid;
		private Ixrivo.Lorrara.Csr.VxEditControls16.VxEditCase vxEditCase1;
		private Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecord vxEditRecord2;
		private Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString vxEditString2;
		private Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString vxEditString1;
		private System.ComponentModel.IContainer components;
	
		public VxListZayavitelM()
		{
			InitializeComponent();
		}

		[ValidatorProperty]
		public bool ShowVid
		{
			get{return _showVid;}
			set
			{
				_showVid = value;
				// Hiding the top-docked choice frees its 58-pixel height, so the blocks below move
				// up.
				vxEditCase1.Visible = value;
				// Reruns the resize handling so the layout reflects the new visibility at once.
				OnResize(null);
			}
		}

		#region Designing
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Top-docked controls stack in reverse order of adding. vxEditCase1 is added last, so it
		/// sits at y=0, followed by the legal-entity block (58), the individual block (85) and the
		/// contact record (367).
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			this.vxEditCase1 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditCase();
			this.vxEditRecord2 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditRecord();
			this.vxEditString2 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
			this.vxEditString1 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditString();
			this.vxEditFLShortRmo1 = new VxEditFLShortRmo();
			this.vxEditULNameRmo1 = new VxEditULNameRmo();
			this.pCaption.SuspendLayout();
			this.Panel.ClientArea.SuspendLayout();
			this.pBlock.SuspendLayout();
			this.vxEditRecord2.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBox
			// 
			this.listBox.ItemHeight = 18;
			this.listBox.Margin = new System.Windows.Forms.Padding(12, 9, 12, 9);
			this.listBox.Size = new System.Drawing.Size(741, 112);
			// 
			// bAddList
			// 
			this.bAddList.Location = new System.Drawing.Point(755, 44);
			this.bAddList.Margin = new System.Windows.Forms.Padding(12, 9, 12, 9);
			// 
			// bDeleteList
			// 
			this.bDeleteList.Location = new System.Drawing.Point(755, 90);
			this.bDeleteList.Margin = new System.Windows.Forms.Padding(12, 9, 12, 9);
			// 
			// pCaption
			// 
			this.pCaption.Margin = new System.Windows.Forms.Padding(16, 11, 16, 11);
			this.pCaption.Size = new System.Drawing.Size(919, 159);
			// 
			// lCaption
			// 
			this.lCaption.Location = new System.Drawing.Point(344, 10);
			this.lCaption.Margin = new System.Windows.Forms.Padding(21, 0, 21, 0);
			this.lCaption.Size = new System.Drawing.Size(169, 22);
			this.lCaption.Text = "Сведения о заявителе";
			// 
			// Panel.ClientArea
			// 
			this.Panel.ClientArea.Controls.Add(this.vxEditRecord2);
			this.Panel.ClientArea.Controls.Add(this.vxEditFLShortRmo1);
			this.Panel.ClientArea.Controls.Add(this.vxEditULNameRmo1);
			this.Panel.ClientArea.Controls.Add(this.vxEditCase1);
			// 
			// pBlock
			// 
			this.pBlock.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
			this.pBlock.Size = new System.Drawing.Size(919, 707);
			// 
			// lVxList
			// 
			this.lVxList.Location = new System.Drawing.Point(577, 18);
			this.lVxList.Margin = new System.Windows.Forms.Padding(21, 0, 21, 0);
			this.lVxList.Size = new System.Drawing.Size(341, 22);
			this.lVxList.Text = "Лист Заявитель";
			// 
			// lVxForm
			// 
			this.lVxForm.Location = new System.Drawing.Point(763, 0);
			this.lVxForm.Margin = new System.Windows.Forms.Padding(21, 0, 21, 0);
			this.lVxForm.Size = new System.Drawing.Size(117, 16);
			this.lVxForm.Text = " Форма M00000";
			// 
			// splitter1
			// 
			this.splitter1.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
			this.splitter1.Size = new System.Drawing.Size(919, 3);
			// 
			// vxEditCase1
			// 
			this.vxEditCase1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.vxEditCase1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
			this.vxEditCase1.CanBeEmpty = false;
			this.vxEditCase1.CheckedIndex = -1;
			this.vxEditCase1.CheckedNumHide = false;
			this.vxEditCase1.CSRCaption = "Заявителем является";
			this.vxEditCase1.CSRCaptionInvisible = false;
			this.vxEditCase1.CSRCaptionPoint = "1";
			this.vxEditCase1.CSRReadOnly = false;
			this.vxEditCase1.CSRRecordFieldName = "IdVidOtpr";
			this.vxEditCase1.CSRRecordFilterByParent = false;
			this.vxEditCase1.CSRRecordFilterByParent2 = false;
			this.vxEditCase1.CSRRecordFilterField = "";
			this.vxEditCase1.CSRRecordFilterField2 = "";
			this.vxEditCase1.CSRRecordFilterValue1 = ((long)(0));
			this.vxEditCase1.CSRRecordFilterValue2 = "";
			this.vxEditCase1.CSRRecordName = "";
			this.vxEditCase1.CSRRecordType = null;
			this.vxEditCase1.CSRScipGVxod = false;
			this.vxEditCase1.CSRSkipValidate = false;
			this.vxEditCase1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vxEditCase1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			valueListItem1.DataValue = ((decimal)(70));
			valueListItem1.DisplayText = "1 - майнер";
			valueListItem2.DataValue = ((decimal)(80));
			valueListItem2.DisplayText = "2 - оператор";
			this.vxEditCase1.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
			this.vxEditCase1.Location = new System.Drawing.Point(0, 0);
			this.vxEditCase1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.vxEditCase1.MaskDetermination = "";
			this.vxEditCase1.Name = "vxEditCase1";
			this.vxEditCase1.Size = new System.Drawing.Size(919, 58);
			this.vxEditCase1.TabIndex = 6;
			// 
			// vxEditRecord2
			// 
			this.vxEditRecord2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.vxEditRecord2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
			this.vxEditRecord2.BoldChild = false;
			this.vxEditRecord2.CanBeEmpty = true;
			this.vxEditRecord2.Colapsable = false;
			this.vxEditRecord2.Colapsed = false;
			this.vxEditRecord2.Controls.Add(this.vxEditString2);
			this.vxEditRecord2.Controls.Add(this.vxEditString1);
			this.vxEditRecord2.CSRAutoIncrementField = null;
			this.vxEditRecord2.CSRCaption = "Контактные данные";
			this.vxEditRecord2.CSRCaptionInvisible = false;
			this.vxEditRecord2.CSRCaptionPoint = "4";
			this.vxEditRecord2.CSRCaptionPointSkip = true;
			this.vxEditRecord2.CSRCaptionPointStart = 0;
			this.vxEditRecord2.CSRReadOnly = false;
			this.vxEditRecord2.CSRRecordFilterByParent = false;
			this.vxEditRecord2.CSRRecordFilterByParent2 = false;
			this.vxEditRecord2.CSRRecordFilterField = "";
			this.vxEditRecord2.CSRRecordFilterField2 = "";
			this.vxEditRecord2.CSRRecordFilterValue1 = ((long)(0));
			this.vxEditRecord2.CSRRecordFilterValue2 = null;
			this.vxEditRecord2.CSRRecordName = "";
			this.vxEditRecord2.CSRRecordType = "";
			this.vxEditRecord2.CSRScipGVxod = false;
			this.vxEditRecord2.CSRSkipValidate = false;
			this.vxEditRecord2.Dock = System.Windows.Forms.DockStyle.Top;
			this.vxEditRecord2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.vxEditRecord2.Location = new System.Drawing.Point(0, 367);
			this.vxEditRecord2.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.vxEditRecord2.Name = "vxEditRecord2";
			this.vxEditRecord2.Size = new System.Drawing.Size(919, 113);
			this.vxEditRecord2.TabIndex = 7;
			// 
			// vxEditString2
			// 
			this.vxEditString2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.vxEditString2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
			this.vxEditString2.CanBeEmpty = true;
			this.vxEditString2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.vxEditString2.CSRCaption = "Адрес электронной почты";
			this.vxEditString2.CSRCaptionInvisible = false;
			this.vxEditString2.CSRCaptionPoint = "";
			this.vxEditString2.CSRReadOnly = false;
			this.vxEditString2.CSRRecordFieldName = "EMail";
			this.vxEditString2.CSRRecordFilterByParent = false;
			this.vxEditString2.CSRRecordFilterByParent2 = false;
			this.vxEditString2.CSRRecordFilterField = "";
			this.vxEditString2.CSRRecordFilterField2 = "";
			this.vxEditString2.CSRRecordFilterValue1 = ((long)(0));
			this.vxEditString2.CSRRecordFilterValue2 = "";
			this.vxEditString2.CSRRecordName = "";
			this.vxEditString2.CSRRecordType = null;
			this.vxEditString2.CSRScipGVxod = false;
			this.vxEditString2.CSRSkipValidate = false;
			this.vxEditString2.Dock = System.Windows.Forms.DockStyle.Top;
			this.vxEditString2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.vxEditString2.Location = new System.Drawing.Point(17, 69);
			this.vxEditString2.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.vxEditString2.MaxLen = 0;
			this.vxEditString2.Name = "vxEditString2";
			this.vxEditString2.Size = new System.Drawing.Size(902, 41);
			this.vxEditString2.TabIndex = 8;
		
			// 
			// vxEditString1
			// 
			this.vxEditString1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.vxEditString1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
			this.vxEditString1.CanBeEmpty = true;
			this.vxEditString1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.vxEditString1.CSRCaption = "Номер телефона";
			this.vxEditString1.CSRCaptionInvisible = false;
			this.vxEditString1.CSRCaptionPoint = "";
			this.vxEditString1.CSRReadOnly = false;
			this.vxEditString1.CSRRecordFieldName = "Phone";
			this.vxEditString1.CSRRecordFilterByParent = false;
			this.vxEditString1.CSRRecordFilterByParent2 = false;
			this.vxEditString1.CSRRecordFilterField = "";
			this.vxEditString1.CSRRecordFilterField2 = "";
			this.vxEditString1.CSRRecordFilterValue1 = ((long)(0));
			this.vxEditString1.CSRRecordFilterValue2 = "";
			this.vxEditString1.CSRRecordName = "";
			this.vxEditString1.CSRRecordType = null;
			this.vxEditString1.CSRScipGVxod = false;
			this.vxEditString1.CSRSkipValidate = false;
			this.vxEditString1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vxEditString1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.vxEditString1.Location = new System.Drawing.Point(17, 28);
			this.vxEditString1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.vxEditString1.MaxLen = 0;
			this.vxEditString1.Name = "vxEditString1";
			this.vxEditString1.Size = new System.Drawing.Size(902, 41);
			this.vxEditString1.TabIndex = 7;
			
			// 
			// vxEditFLShortRmo1
			// 
			this.vxEditFLShortRmo1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.vxEditFLShortRmo1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
			this.vxEditFLShortRmo1.BoldChild = true;
			this.vxEditFLShortRmo1.CanBeEmpty = false;
			this.vxEditFLShortRmo1.Colapsable = false;
			this.vxEditFLShortRmo1.Colapsed = false;
			this.vxEditFLShortRmo1.CSRAutoIncrementField = null;
			this.vxEditFLShortRmo1.CSRCaption = "Сведения о физическом лице";
			this.vxEditFLShortRmo1.CSRCaptionInvisible = false;
			this.vxEditFLShortRmo1.CSRCaptionPoint = "3";
			this.vxEditFLShortRmo1.CSRCaptionPointSkip = true;
			this.vxEditFLShortRmo1.CSRCaptionPointStart = 0;
			this.vxEditFLShortRmo1.CSRReadOnly = false;
			this.vxEditFLShortRmo1.CSRRecordFilterByParent = false;
			this.vxEditFLShortRmo1.CSRRecordFilterByParent2 = false;
			this.vxEditFLShortRmo1.CSRRecordFilterField = "";
			this.vxEditFLShortRmo1.CSRRecordFilterField2 = "";
			this.vxEditFLShortRmo1.CSRRecordFilterValue1 = ((long)(0));
			this.vxEditFLShortRmo1.CSRRecordFilterValue2 = null;
			this.vxEditFLShortRmo1.CSRRecordName = "IPObj";
			this.vxEditFLShortRmo1.CSRRecordType = "";
			this.vxEditFLShortRmo1.CSRScipGVxod = false;
			this.vxEditFLShortRmo1.CSRSkipValidate = false;
			this.vxEditFLShortRmo1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vxEditFLShortRmo1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.vxEditFLShortRmo1.InnCaption = "ИНН";
			this.vxEditFLShortRmo1.Location = new System.Drawing.Point(0, 85);
			this.vxEditFLShortRmo1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.vxEditFLShortRmo1.Name = "vxEditFLShortRmo1";
			this.vxEditFLShortRmo1.NeedINN = true;
			this.vxEditFLShortRmo1.NeedOGRNIP = false;
			this.vxEditFLShortRmo1.ShowFIO = true;
			this.vxEditFLShortRmo1.ShowINN = true;
			this.vxEditFLShortRmo1.ShowOGRNIP = true;
			this.vxEditFLShortRmo1.Size = new System.Drawing.Size(919, 282);
			this.vxEditFLShortRmo1.TabIndex = 8;
			// 
			// vxEditULNameRmo1
			// 
			this.vxEditULNameRmo1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.vxEditULNameRmo1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
			this.vxEditULNameRmo1.BoldChild = false;
			this.vxEditULNameRmo1.CanBeEmpty = true;
			this.vxEditULNameRmo1.Colapsable = true;
			this.vxEditULNameRmo1.Colapsed = true;
			this.vxEditULNameRmo1.CSRAutoIncrementField = null;
			this.vxEditULNameRmo1.CSRCaption = "Сведения о юридическом лице, содержащиеся в ЕГРЮЛ";
			this.vxEditULNameRmo1.CSRCaptionInvisible = false;
			this.vxEditULNameRmo1.CSRCaptionPoint = "2";
			this.vxEditULNameRmo1.CSRCaptionPointSkip = true;
			this.vxEditULNameRmo1.CSRCaptionPointStart = 0;
			this.vxEditULNameRmo1.CSRReadOnly = false;
			this.vxEditULNameRmo1.CSRRecordFilterByParent = false;
			this.vxEditULNameRmo1.CSRRecordFilterByParent2 = false;
			this.vxEditULNameRmo1.CSRRecordFilterField = "";
			this.vxEditULNameRmo1.CSRRecordFilterField2 = "";
			this.vxEditULNameRmo1.CSRRecordFilterValue1 = ((long)(0));
			this.vxEditULNameRmo1.CSRRecordFilterValue2 = null;
			this.vxEditULNameRmo1.CSRRecordName = "ULObj";
			this.vxEditULNameRmo1.CSRRecordType = "";
			this.vxEditULNameRmo1.CSRScipGVxod = false;
			this.vxEditULNameRmo1.CSRSkipValidate = false;
			this.vxEditULNameRmo1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vxEditULNameRmo1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.vxEditULNameRmo1.Location = new System.Drawing.Point(0, 58);
			this.vxEditULNameRmo1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.vxEditULNameRmo1.Name = "vxEditULNameRmo1";
			this.vxEditULNameRmo1.NameCaption = "Полное наименование на русском языке";
			this.vxEditULNameRmo1.NeedINN = true;
			this.vxEditULNameRmo1.NeedOGRN = true;
			this.vxEditULNameRmo1.ShowINN = true;
			this.vxEditULNameRmo1.ShowName = true;
			this.vxEditULNameRmo1.Size = new System.Drawing.Size(919, 27);
			this.vxEditULNameRmo1.TabIndex = 9;
			this.vxEditULNameRmo1.TabStop = false;
			// 
			// VxListZayavitelM
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CSRAutoIncrementField = "Num";
			this.CSRCaption = "Сведения о заявителе";
			this.CSRRecordName = "GOtpr";
			this.CSRRecordType = "CSRObjectMiner";
			this.Margin = new System.Windows.Forms.Padding(9, 7, 9, 7);
			this.Name = "VxListZayavitelM";
			this.Size = new System.Drawing.Size(919, 869);
			this.VxForm = " Форма M00000";
			this.VxList = "Лист Заявитель";
			this.pCaption.ResumeLayout(false);
			this.pCaption.PerformLayout();
			this.Panel.ClientArea.ResumeLayout(false);
			this.pBlock.ResumeLayout(false);
			this.vxEditRecord2.ResumeLayout(false);
			this.vxEditRecord2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
