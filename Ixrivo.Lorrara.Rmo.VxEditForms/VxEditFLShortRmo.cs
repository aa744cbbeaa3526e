/*
 * A composite WinForms editor for the IPObj record that stacks three top-docked child editors: a
 * name block, a 12-character masked field bound to INN and a 15-character masked field bound to
 * OGRNIP. Its public flags switch each child's visibility or whether its field may be left empty,
 * writing through to the child at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.CsrObjects;
using Ixrivo.Lorrara.Csr.CsrValidate;
using Ixrivo.Lorrara.Csr.VxEditControls16;

namespace Ixrivo.Lorrara.Rmo.VxEditForms
{
    public class VxEditFLShortRmo : VxEditRecord
    {
        private bool _showOGRNIP;
        private bool _showINN = true;
        private bool _showFIO = true;
        private bool _needINN;
        private bool _needOGRNIP;

        private IContainer components;
        private VxEditStringMask vxEditINN;
        private ContextMenuStrip Menu1;
        private VxEditFIO16RL vxEditFIO16RL1;
        private VxEditStringMask vxEditStringMaskOGRNIP;

        /// <summary>
        /// Обязательность ОГРНИП для физического лица
        /// </summary>
        [ValidatorProperty]
        public Boolean NeedOGRNIP
        {
            get { return _needOGRNIP; }
            set
            {
                // CanBeEmpty is the inverse of the requirement, so setting true makes the OGRNIP
                // editor reject an empty value.
                vxEditStringMaskOGRNIP.CanBeEmpty = !value;
                _needOGRNIP = value;
            }
        }

        /// <summary>
        /// Обязательность инн физического лица
        /// </summary>
        [ValidatorProperty]
        public Boolean NeedINN
        {
            get { return _needINN; }
            set
            {
                vxEditINN.CanBeEmpty = !value;
                _needINN = value;
            }
        }

        /// <summary>
        /// Инн физического лица
        /// </summary>
        [ValidatorProperty]
        public string InnCaption
        {
            get { return vxEditINN.CSRCaption; }
            set { vxEditINN.CSRCaption = value; }
        }

        /// <summary>
        /// Установка видимости ОГРНИП
        /// </summary>
        [ValidatorProperty]
        public Boolean ShowOGRNIP
        {
            set
            {
                _showOGRNIP = value;
                vxEditStringMaskOGRNIP.Visible = value;
                // Re-runs the resize logic so the layout is recomputed after a child appears or
                // disappears; the INN and name setters do the same.
                OnResize(null);
            }
            get
            {
                return _showOGRNIP;
            }
        }


        /// <summary>
        /// Установка видимости инн
        /// </summary>
        [ValidatorProperty]
        public Boolean ShowINN
        {
            set
            {
                _showINN = value;
                vxEditINN.Visible = value;
                OnResize(null);
            }
            get
            {
                return _showINN;
            }
        }

        /// <summary>
        /// Установка видимости ФИО
        /// </summary>
        [ValidatorProperty]
        public Boolean ShowFIO
        {
            set
            {
                _showFIO = value;
                vxEditFIO16RL1.Visible = value;
                OnResize(null);
            }
            get
            {
                return _showFIO;
            }
        }


        public VxEditFLShortRmo()
        {
            #region video
            InitializeComponent();
            // Must run after InitializeComponent, because the child editor does not exist before
            // it.
            vxEditFIO16RL1.vxEditBase1.CSRCaption = "";

            #endregion
        }

        /// <summary>
        /// With no GVxod the update stops here and reports false; otherwise the base class does the
        /// update.
        /// </summary>
        public override bool UpdateControl()
        {
            if (GVxod == null)
                return false;
            return base.UpdateControl();
        }

        /// <summary>
        /// The components container owns Menu1, since the menu was created with it, so disposing
        /// the container also disposes the menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex call near the end moves a control to index 0, so the controls end up
        /// in the reverse of the order those calls name them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vxEditINN = new VxEditStringMask();
            this.Menu1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.vxEditFIO16RL1 = new VxEditFIO16RL();
            this.vxEditStringMaskOGRNIP = new VxEditStringMask();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(7, 6);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(6);
            // 
            // lCaption
            // 
            this.lCaption.Font = new System.Drawing.Font("Arial Narrow", 9.75F);
            this.lCaption.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lCaption.Size = new System.Drawing.Size(206, 22);
            this.lCaption.Text = "Сведения о физическом лице";
            // 
            // lPoint
            // 
            this.lPoint.Location = new System.Drawing.Point(2, 6);
            this.lPoint.Margin = new System.Windows.Forms.Padding(1, 0, 6, 0);
            this.lPoint.Size = new System.Drawing.Size(0, 20);
            this.lPoint.Text = "";
            // 
            // vxEditINN
            // 
            this.vxEditINN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditINN.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.vxEditINN.CanBeEmpty = true;
            this.vxEditINN.CSRCaption = "ИНН";
            this.vxEditINN.CSRCaptionInvisible = false;
            this.vxEditINN.CSRCaptionPoint = "";
            this.vxEditINN.CSRReadOnly = false;
            this.vxEditINN.CSRRecordFieldName = "INN";
            this.vxEditINN.CSRRecordFilterByParent = false;
            this.vxEditINN.CSRRecordFilterByParent2 = false;
            this.vxEditINN.CSRRecordFilterField = "";
            this.vxEditINN.CSRRecordFilterField2 = "";
            this.vxEditINN.CSRRecordFilterValue1 = 0L;
            this.vxEditINN.CSRRecordFilterValue2 = "";
            this.vxEditINN.CSRRecordName = "";
            this.vxEditINN.CSRRecordType = null;
            this.vxEditINN.CSRScipGVxod = false;
            this.vxEditINN.CSRSkipValidate = false;
            this.vxEditINN.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditINN.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditINN.IncludeLiterals = true;
            this.vxEditINN.InputMask = "nnnnnnnnnnnn";
            this.vxEditINN.Location = new System.Drawing.Point(4, 205);
            this.vxEditINN.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditINN.Mask = "nnnnnnnnnnnn";
            this.vxEditINN.Name = "vxEditINN";
            this.vxEditINN.Size = new System.Drawing.Size(1152, 38);
            this.vxEditINN.TabIndex = 3;
            this.vxEditINN.TextBoxLeft = 183;
            // 
            // Menu1
            // 
            this.Menu1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.Menu1.Name = "Menu1";
            this.Menu1.Size = new System.Drawing.Size(61, 4);
            // 
            // vxEditFIO16RL1
            // 
            this.vxEditFIO16RL1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditFIO16RL1.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.vxEditFIO16RL1.BoldChild = false;
            this.vxEditFIO16RL1.CanBeEmpty = false;
            this.vxEditFIO16RL1.Colapsable = false;
            this.vxEditFIO16RL1.Colapsed = false;
            this.vxEditFIO16RL1.CSRAutoIncrementField = null;
            this.vxEditFIO16RL1.CSRCaption = "Фамилия, имя, отчество на русском языке";
            this.vxEditFIO16RL1.CSRCaptionInvisible = false;
            this.vxEditFIO16RL1.CSRCaptionPoint = "";
            this.vxEditFIO16RL1.CSRCaptionPointSkip = true;
            this.vxEditFIO16RL1.CSRCaptionPointStart = 0;
            this.vxEditFIO16RL1.CSRReadOnly = false;
            this.vxEditFIO16RL1.CSRRecordFilterByParent = false;
            this.vxEditFIO16RL1.CSRRecordFilterByParent2 = false;
            this.vxEditFIO16RL1.CSRRecordFilterField = "";
            this.vxEditFIO16RL1.CSRRecordFilterField2 = "";
            this.vxEditFIO16RL1.CSRRecordFilterValue1 = 0L;
            this.vxEditFIO16RL1.CSRRecordFilterValue2 = null;
            this.vxEditFIO16RL1.CSRRecordName = "";
            this.vxEditFIO16RL1.CSRRecordType = "";
            this.vxEditFIO16RL1.CSRScipGVxod = false;
            this.vxEditFIO16RL1.CSRSkipValidate = false;
            this.vxEditFIO16RL1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditFIO16RL1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditFIO16RL1.Location = new System.Drawing.Point(4, 30);
            this.vxEditFIO16RL1.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditFIO16RL1.Name = "vxEditFIO16RL1";
            this.vxEditFIO16RL1.Size = new System.Drawing.Size(1152, 175);
            this.vxEditFIO16RL1.TabIndex = 0;
            // 
            // vxEditStringMaskOGRNIP
            // 
            this.vxEditStringMaskOGRNIP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditStringMaskOGRNIP.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
            this.vxEditStringMaskOGRNIP.CanBeEmpty = false;
            this.vxEditStringMaskOGRNIP.CSRCaption = "ОГРНИП";
            this.vxEditStringMaskOGRNIP.CSRCaptionInvisible = false;
            this.vxEditStringMaskOGRNIP.CSRCaptionPoint = "";
            this.vxEditStringMaskOGRNIP.CSRReadOnly = false;
            this.vxEditStringMaskOGRNIP.CSRRecordFieldName = "OGRNIP";
            this.vxEditStringMaskOGRNIP.CSRRecordFilterByParent = false;
            this.vxEditStringMaskOGRNIP.CSRRecordFilterByParent2 = false;
            this.vxEditStringMaskOGRNIP.CSRRecordFilterField = "";
            this.vxEditStringMaskOGRNIP.CSRRecordFilterField2 = "";
            this.vxEditStringMaskOGRNIP.CSRRecordFilterValue1 = 0L;
            this.vxEditStringMaskOGRNIP.CSRRecordFilterValue2 = "";
            this.vxEditStringMaskOGRNIP.CSRRecordName = "";
            this.vxEditStringMaskOGRNIP.CSRRecordType = null;
            this.vxEditStringMaskOGRNIP.CSRScipGVxod = false;
            this.vxEditStringMaskOGRNIP.CSRSkipValidate = false;
            this.vxEditStringMaskOGRNIP.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditStringMaskOGRNIP.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditStringMaskOGRNIP.IncludeLiterals = true;
            this.vxEditStringMaskOGRNIP.InputMask = "nnnnnnnnnnnnnnn";
            this.vxEditStringMaskOGRNIP.Location = new System.Drawing.Point(4, 243);
            this.vxEditStringMaskOGRNIP.Margin = new System.Windows.Forms.Padding(5);
            this.vxEditStringMaskOGRNIP.Mask = "nnnnnnnnnnnnnnn";
            this.vxEditStringMaskOGRNIP.Name = "vxEditStringMaskOGRNIP";
            this.vxEditStringMaskOGRNIP.Size = new System.Drawing.Size(1152, 38);
            this.vxEditStringMaskOGRNIP.TabIndex = 11;
            this.vxEditStringMaskOGRNIP.TextBoxLeft = 183;
            // 
            // VxEditFLShortRmo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 19F);
            this.BoldChild = true;
            this.Colapsable = true;
            this.Controls.Add(this.vxEditStringMaskOGRNIP);
            this.Controls.Add(this.vxEditINN);
            this.Controls.Add(this.vxEditFIO16RL1);
            this.CSRCaption = "Сведения о физическом лице";
            this.CSRCaptionPoint = "";
            this.CSRCaptionPointSkip = true;
            this.CSRRecordName = "IPObj";
            this.CSRRecordType = "CSRObjectMiner";
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "VxEditFLShortRmo";
            this.Size = new System.Drawing.Size(1156, 284);
            this.Controls.SetChildIndex(this.vxEditFIO16RL1, 0);
            this.Controls.SetChildIndex(this.vxEditINN, 0);
            this.Controls.SetChildIndex(this.checkBox1, 0);
            this.Controls.SetChildIndex(this.lPoint, 0);
            this.Controls.SetChildIndex(this.lCaption, 0);
            this.Controls.SetChildIndex(this.vxEditStringMaskOGRNIP, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
