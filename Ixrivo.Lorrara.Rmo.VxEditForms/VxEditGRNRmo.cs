/*
 * Sets up a masked string editor for the record field OGRN. The constructor runs
 * InitializeComponent, which lays out the inherited text box and labels and gives them a
 * thirteen-character mask.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.CsrValidate;
using Ixrivo.Lorrara.Csr.CsrObjects;
using Clss = Ixrivo.Lorrara.Csr.VxEditControls16;

namespace Ixrivo.Lorrara.Rmo.VxEditForms
{
    /// <summary>
    /// Редактор для ОГРН
    /// </summary>
    public class VxEditGRNRmo : Ixrivo.Lorrara.Csr.VxEditControls16.VxEditStringMask
    {
        private System.ComponentModel.IContainer components;

        #region Конструктор
        public VxEditGRNRmo()
            : base()
        {
            InitializeComponent();
        }
        #endregion

        #region Методы
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Keep textBox.InputMask, InputMask and Mask the same thirteen characters long, or they
        /// fall out of step.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.InputMask = "nnnnnnnnnnnnn";
            this.textBox.Location = new System.Drawing.Point(183, 7);
            this.textBox.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.textBox.Size = new System.Drawing.Size(120, 22);
            // 
            // lCaption
            // 
            this.lCaption.Font = new System.Drawing.Font("Arial Narrow", 9F, System.Drawing.FontStyle.Bold);
            this.lCaption.Location = new System.Drawing.Point(16, 10);
            this.lCaption.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lCaption.Size = new System.Drawing.Size(46, 16);
            // 
            // lPoint
            // 
            this.lPoint.Location = new System.Drawing.Point(1, 10);
            this.lPoint.Margin = new System.Windows.Forms.Padding(1, 0, 6, 0);
            // 
            // VxEditGRN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.CSRRecordFieldName = "OGRN";
            this.InputMask = "nnnnnnnnnnnnn";
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.Mask = "nnnnnnnnnnnnn";
            this.Name = "VxEditGRNRmo";
            this.Size = new System.Drawing.Size(2753, 37);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
