namespace LorreNor.Uc.Infrastructure.Layout.Find
{
    partial class FindView
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox iconBox;
        private LorreNor.Uc.Infrastructure.Layout.FindReplaceControl findReplaceControl;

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
            this.iconBox = new System.Windows.Forms.PictureBox();
            this.findReplaceControl = new LorreNor.Uc.Infrastructure.Layout.FindReplaceControl();
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).BeginInit();
            this.SuspendLayout();
            // 
            // iconBox
            // 
            this.iconBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.iconBox.Name = "iconBox";
            this.iconBox.Size = new System.Drawing.Size(24, 67);
            this.iconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.iconBox.TabIndex = 0;
            this.iconBox.TabStop = false;
            // 
            // findReplaceControl
            // 
            this.findReplaceControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.findReplaceControl.Name = "findReplaceControl";
            this.findReplaceControl.TabIndex = 1;
            // 
            // FindView
            // 
            this.Controls.Add(this.findReplaceControl);
            this.Controls.Add(this.iconBox);
            this.Name = "FindView";
            this.Size = new System.Drawing.Size(385, 67);
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
