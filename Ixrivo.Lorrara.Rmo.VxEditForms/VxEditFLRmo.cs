/*
 * Builds a collapsible panel of six top-docked sub-editors for one person's record and exposes
 * flags that tune them. Each Need property writes the inverse of its value into the matching
 * child's CanBeEmpty and keeps its own copy. Each Show property toggles a child's visibility and
 * then asks the panel to lay itself out again. All children are created in InitializeComponent,
 * which the constructor runs first, so the property setters work only after construction.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using Ixrivo.Lorrara.Csr.CsrValidate;

namespace Ixrivo.Lorrara.Rmo.VxEditForms.FormList
{
    /// <summary>
    /// Edit panel for one person record ("FL"); children dock to the top, so their vertical order
    /// is fixed by the SetChildIndex calls in InitializeComponent, not by the order they are added.
    /// </summary>
    public class VxEditFLRmo : VxEditRecord
    {
        private System.ComponentModel.IContainer components;
        private VxEditStringMask vxEditINN;
        private VxEditFLDoc vxEditFLDoc1;
        private VxEditBirtday vxEditBirtday1;
        private System.Windows.Forms.ContextMenuStrip Menu1;
        /// <summary>
        /// Show flags for sex and birth default to false, yet the designer leaves those children
        /// visible until the setters run.
        /// </summary>
        private bool _needINN;
        /// <summary>
        /// The getters return these fields and never read the child editor. NeedBirthday therefore
        /// reports false until it is set, even though the designer starts the birth editor with
        /// CanBeEmpty false.
        /// </summary>
        private bool _needBirthday;
        private bool _showSex;
        private bool _showBirtday;
        /// <summary>
        /// These defaults match the designer values: citizenship, sex, name and document start
        /// required, and the taxpayer number starts optional and visible.
        /// </summary>
        private bool _needCitizen = true;
        private bool _needSex = true;
        private bool _needFIO = true;
        private bool _needDUL = true;
        private bool _showINN = true;
       


        public VxEditFLRmo()
        {
            // This must run before any property setter, because every setter dereferences a child
            // editor that stays null until this call creates it.
            InitializeComponent();
        }

        [ValidatorProperty]
        public bool NeedCitizen
        {
            get { return _needCitizen; }
            set
            {
                // CanBeEmpty is the inverse of the Need flag, so the child's own validation
                // enforces the requirement.
                vxEditCitizen161.CanBeEmpty = !value;
                _needCitizen = value;
            }
        }

        [ValidatorProperty]
        public bool NeedSex
        {
            get { return _needSex; }
            set
            {
                vxEditSex161.CanBeEmpty = !value;
                _needSex = value;
            }
        }

        [ValidatorProperty]
        public bool NeedINN
        {
            get { return _needINN; }
            set
            {
                // The taxpayer field's designer mask allows up to twelve characters; making it
                // required does not change the mask.
                vxEditINN.CanBeEmpty = !value;
                _needINN = value;
            }
        }

        [ValidatorProperty]
        public string InnCaption
        {
            // There is no backing field here: the caption lives only on the child, so reading it
            // returns whatever the designer or the last set left there.
            get { return vxEditINN.CSRCaption; }
            set { vxEditINN.CSRCaption = value; }
        }

        [ValidatorProperty]
        public bool NeedBirthday
        {
            get { return _needBirthday; }
            set
            {
                vxEditBirtday1.CanBeEmpty = !value;
                _needBirthday = value;
            }
        }

        [ValidatorProperty]
        public bool NeedFIO
        {
            get { return _needFIO; }
            set
            {
                vxEditFIO16RL1.CanBeEmpty = !value;
                _needFIO = value;
            }
        }

        [ValidatorProperty]
        public bool NeedDUL
        {
            get { return _needDUL; }
            set
            {
                vxEditFLDoc1.CanBeEmpty = !value;
                _needDUL = value;
            }
        }

        [ValidatorProperty]
        public bool ShowSex
        {
            set
            {
                _showSex = value;
                // WinForms dock layout skips hidden docked controls. With ShowSex false, the birth
                // editor moves up by the sex editor's 48 pixels, from 227 to 179.
                vxEditSex161.Visible = value;
                // Calling OnResize with a null argument makes the panel recompute its layout so
                // hidden sections release their height; overrides of OnResize must accept null.
                OnResize(null);
            }
            get { return _showSex; }
        }

        [ValidatorProperty]
        public bool ShowBirtday
        {
            set
            {
                _showBirtday = value;
                vxEditBirtday1.Visible = value;
                OnResize(null);
            }
            get { return _showBirtday; }
        }

        [ValidatorProperty]
        public bool ShowINN
        {
            set
            {
                _showINN = value;
                // Hiding this editor frees its 32 pixels, so the sex editor moves from 179 up to
                // 147.
                vxEditINN.Visible = value;
                OnResize(null);
            }
            get { return _showINN; }
        }

        private void vxEditFIO2_Resize(object sender, EventArgs e)
        {

        }

        #region Системный код
        /// <summary>
        /// Releases the designer container, which owns the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check covers a constructor that failed before the container was made.
            // Skipping this step when disposing is false keeps finalization from touching managed
            // objects.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, созданный конструктором компонентов

        private VxEditFIO16RL vxEditFIO16RL1;
        private VxEditSex16 vxEditSex161;
        private VxEditCitizen16 vxEditCitizen161;

        /// <summary>
        /// Each SetChildIndex call pushes a control to index 0, so the last one called ends up
        /// first. The docked editors finish as FLDoc 0, Citizen 1, Birthday 4, Sex 6, INN 7 and FIO
        /// 8. Top docking stacks the highest index first, which gives FIO at 23 (height 124), INN
        /// at 147 (32), Sex at 179 (48), Birthday at 227 (80), Citizen at 307 (131) and FLDoc at
        /// 438 (164), ending at 602 inside the 605-pixel panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vxEditINN = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask();
            this.vxEditFLDoc1 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditFLDoc();
            this.vxEditBirtday1 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditBirtday();
            this.Menu1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.vxEditFIO16RL1 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditFIO16RL();
            this.vxEditSex161 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditSex16();
            this.vxEditCitizen161 = new Ixrivo.Lorrara.Csr.VxEditControls16.VxEditCitizen16();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(7, 4);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(5);
            // 
            // lCaption
            // 
            this.lCaption.Font = new System.Drawing.Font("Arial Narrow", 9.75F);
            this.lCaption.Location = new System.Drawing.Point(22, 4);
            this.lCaption.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lCaption.Size = new System.Drawing.Size(157, 16);
            this.lCaption.Text = "Сведения о физическом лице";
            // 
            // lPoint
            // 
            this.lPoint.Margin = new System.Windows.Forms.Padding(1, 0, 5, 0);
            this.lPoint.Size = new System.Drawing.Size(0, 16);
            this.lPoint.Text = "";
            // 
            // vxEditINN
            // 
            this.vxEditINN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditINN.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditINN.CanBeEmpty = true;
            this.vxEditINN.CSRCaption = "ИНН (при наличии)";
            this.vxEditINN.CSRCaptionInvisible = false;
            this.vxEditINN.CSRCaptionPoint = "";
            this.vxEditINN.CSRReadOnly = false;
            this.vxEditINN.CSRRecordFieldName = "INNFL";
            this.vxEditINN.CSRRecordFilterByParent = false;
            this.vxEditINN.CSRRecordFilterByParent2 = false;
            this.vxEditINN.CSRRecordFilterField = "";
            this.vxEditINN.CSRRecordFilterField2 = "";
            this.vxEditINN.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditINN.CSRRecordFilterValue2 = "";
            this.vxEditINN.CSRRecordName = "";
            this.vxEditINN.CSRRecordType = null;
            this.vxEditINN.CSRScipGVxod = false;
            this.vxEditINN.CSRSkipValidate = false;
            this.vxEditINN.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditINN.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditINN.IncludeLiterals = true;
            this.vxEditINN.InputMask = "nnnnnnnnnnnn";
            this.vxEditINN.Location = new System.Drawing.Point(4, 147);
            this.vxEditINN.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditINN.Mask = "nnnnnnnnnnnn";
            this.vxEditINN.Name = "vxEditINN";
            this.vxEditINN.Size = new System.Drawing.Size(1218, 32);
            this.vxEditINN.TabIndex = 3;
            this.vxEditINN.TextBoxLeft = 183;
            // 
            // vxEditFLDoc1
            // 
            this.vxEditFLDoc1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditFLDoc1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditFLDoc1.BoldChild = false;
            this.vxEditFLDoc1.CanBeEmpty = false;
            this.vxEditFLDoc1.Colapsable = false;
            this.vxEditFLDoc1.Colapsed = false;
            this.vxEditFLDoc1.CSRAutoIncrementField = null;
            this.vxEditFLDoc1.CSRCaption = "Сведения о документе, удостоверяющем личность";
            this.vxEditFLDoc1.CSRCaptionInvisible = false;
            this.vxEditFLDoc1.CSRCaptionPoint = "";
            this.vxEditFLDoc1.CSRCaptionPointSkip = true;
            this.vxEditFLDoc1.CSRCaptionPointStart = 0;
            this.vxEditFLDoc1.CSRReadOnly = false;
            this.vxEditFLDoc1.CSRRecordFilterByParent = false;
            this.vxEditFLDoc1.CSRRecordFilterByParent2 = false;
            this.vxEditFLDoc1.CSRRecordFilterField = null;
            this.vxEditFLDoc1.CSRRecordFilterField2 = "";
            this.vxEditFLDoc1.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditFLDoc1.CSRRecordFilterValue2 = "";
            this.vxEditFLDoc1.CSRRecordName = "";
            this.vxEditFLDoc1.CSRRecordType = "";
            this.vxEditFLDoc1.CSRScipGVxod = false;
            this.vxEditFLDoc1.CSRSkipValidate = false;
            this.vxEditFLDoc1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditFLDoc1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditFLDoc1.Location = new System.Drawing.Point(4, 438);
            this.vxEditFLDoc1.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditFLDoc1.Name = "vxEditFLDoc1";
            this.vxEditFLDoc1.Size = new System.Drawing.Size(1218, 164);
            this.vxEditFLDoc1.TabIndex = 7;
            // 
            // vxEditBirtday1
            // 
            this.vxEditBirtday1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditBirtday1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditBirtday1.BoldChild = false;
            this.vxEditBirtday1.CanBeEmpty = false;
            this.vxEditBirtday1.Colapsable = false;
            this.vxEditBirtday1.Colapsed = false;
            this.vxEditBirtday1.CSRAutoIncrementField = null;
            this.vxEditBirtday1.CSRCaption = "Сведения о рождении";
            this.vxEditBirtday1.CSRCaptionInvisible = false;
            this.vxEditBirtday1.CSRCaptionPoint = "";
            this.vxEditBirtday1.CSRCaptionPointSkip = true;
            this.vxEditBirtday1.CSRCaptionPointStart = 0;
            this.vxEditBirtday1.CSRReadOnly = false;
            this.vxEditBirtday1.CSRRecordFilterByParent = false;
            this.vxEditBirtday1.CSRRecordFilterByParent2 = false;
            this.vxEditBirtday1.CSRRecordFilterField = "";
            this.vxEditBirtday1.CSRRecordFilterField2 = "";
            this.vxEditBirtday1.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditBirtday1.CSRRecordFilterValue2 = "";
            this.vxEditBirtday1.CSRRecordName = "";
            this.vxEditBirtday1.CSRRecordType = "";
            this.vxEditBirtday1.CSRScipGVxod = false;
            this.vxEditBirtday1.CSRSkipValidate = false;
            this.vxEditBirtday1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditBirtday1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditBirtday1.Location = new System.Drawing.Point(4, 227);
            this.vxEditBirtday1.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditBirtday1.Name = "vxEditBirtday1";
            this.vxEditBirtday1.Size = new System.Drawing.Size(1218, 80);
            this.vxEditBirtday1.TabIndex = 5;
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
            this.vxEditFIO16RL1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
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
            this.vxEditFIO16RL1.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditFIO16RL1.CSRRecordFilterValue2 = null;
            this.vxEditFIO16RL1.CSRRecordName = "";
            this.vxEditFIO16RL1.CSRRecordType = "";
            this.vxEditFIO16RL1.CSRScipGVxod = false;
            this.vxEditFIO16RL1.CSRSkipValidate = false;
            this.vxEditFIO16RL1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditFIO16RL1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditFIO16RL1.Location = new System.Drawing.Point(4, 23);
            this.vxEditFIO16RL1.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditFIO16RL1.Name = "vxEditFIO16RL1";
            this.vxEditFIO16RL1.Size = new System.Drawing.Size(1218, 124);
            this.vxEditFIO16RL1.TabIndex = 0;
            // 
            // vxEditSex161
            // 
            this.vxEditSex161.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditSex161.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditSex161.CanBeEmpty = false;
            this.vxEditSex161.CheckedIndex = -1;
            this.vxEditSex161.CheckedNumHide = false;
            this.vxEditSex161.CSRCaption = "Пол";
            this.vxEditSex161.CSRCaptionInvisible = false;
            this.vxEditSex161.CSRCaptionPoint = "";
            this.vxEditSex161.CSRReadOnly = false;
            this.vxEditSex161.CSRRecordFieldName = "IdSex";
            this.vxEditSex161.CSRRecordFilterByParent = false;
            this.vxEditSex161.CSRRecordFilterByParent2 = false;
            this.vxEditSex161.CSRRecordFilterField = "";
            this.vxEditSex161.CSRRecordFilterField2 = "";
            this.vxEditSex161.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditSex161.CSRRecordFilterValue2 = null;
            this.vxEditSex161.CSRRecordName = "";
            this.vxEditSex161.CSRRecordType = "";
            this.vxEditSex161.CSRScipGVxod = false;
            this.vxEditSex161.CSRSkipValidate = false;
            this.vxEditSex161.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditSex161.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditSex161.Location = new System.Drawing.Point(4, 179);
            this.vxEditSex161.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditSex161.MaskDetermination = "";
            this.vxEditSex161.Name = "vxEditSex161";
            this.vxEditSex161.Size = new System.Drawing.Size(1218, 48);
            this.vxEditSex161.TabIndex = 4;
            // 
            // vxEditCitizen161
            // 
            this.vxEditCitizen161.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vxEditCitizen161.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            this.vxEditCitizen161.BoldChild = false;
            this.vxEditCitizen161.CanBeEmpty = false;
            this.vxEditCitizen161.Colapsable = false;
            this.vxEditCitizen161.Colapsed = false;
            this.vxEditCitizen161.CSRAutoIncrementField = null;
            this.vxEditCitizen161.CSRCaption = "Гражданство";
            this.vxEditCitizen161.CSRCaptionInvisible = false;
            this.vxEditCitizen161.CSRCaptionPoint = "";
            this.vxEditCitizen161.CSRCaptionPointSkip = true;
            this.vxEditCitizen161.CSRCaptionPointStart = 0;
            this.vxEditCitizen161.CSRReadOnly = false;
            this.vxEditCitizen161.CSRRecordFilterByParent = false;
            this.vxEditCitizen161.CSRRecordFilterByParent2 = false;
            this.vxEditCitizen161.CSRRecordFilterField = "";
            this.vxEditCitizen161.CSRRecordFilterField2 = "";
            this.vxEditCitizen161.CSRRecordFilterValue1 = ((long)(0));
            this.vxEditCitizen161.CSRRecordFilterValue2 = null;
            this.vxEditCitizen161.CSRRecordName = "";
            this.vxEditCitizen161.CSRRecordType = "";
            this.vxEditCitizen161.CSRScipGVxod = false;
            this.vxEditCitizen161.CSRSkipValidate = false;
            this.vxEditCitizen161.Dock = System.Windows.Forms.DockStyle.Top;
            this.vxEditCitizen161.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vxEditCitizen161.Location = new System.Drawing.Point(4, 307);
            this.vxEditCitizen161.Margin = new System.Windows.Forms.Padding(4);
            this.vxEditCitizen161.Name = "vxEditCitizen161";
            this.vxEditCitizen161.Size = new System.Drawing.Size(1218, 131);
            this.vxEditCitizen161.TabIndex = 6;
            // 
            // VxEditFLRmo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.BoldChild = true;
            this.Colapsable = true;
            this.Controls.Add(this.vxEditFLDoc1);
            this.Controls.Add(this.vxEditCitizen161);
            this.Controls.Add(this.vxEditBirtday1);
            this.Controls.Add(this.vxEditSex161);
            this.Controls.Add(this.vxEditINN);
            this.Controls.Add(this.vxEditFIO16RL1);
            this.CSRCaption = "Сведения о физическом лице";
            this.CSRCaptionPoint = "";
            this.CSRCaptionPointSkip = true;
            this.CSRRecordName = "FL";
            this.CSRRecordType = "CSRObjectMiner";
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "VxEditFLRmo";
            this.Size = new System.Drawing.Size(1222, 605);
            this.Controls.SetChildIndex(this.vxEditFIO16RL1, 0);
            this.Controls.SetChildIndex(this.vxEditINN, 0);
            this.Controls.SetChildIndex(this.vxEditSex161, 0);
            this.Controls.SetChildIndex(this.checkBox1, 0);
            this.Controls.SetChildIndex(this.vxEditBirtday1, 0);
            this.Controls.SetChildIndex(this.lPoint, 0);
            this.Controls.SetChildIndex(this.lCaption, 0);
            this.Controls.SetChildIndex(this.vxEditCitizen161, 0);
            this.Controls.SetChildIndex(this.vxEditFLDoc1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
