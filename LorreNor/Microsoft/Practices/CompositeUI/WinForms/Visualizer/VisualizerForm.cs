/*
 * A form that hosts one multiline tab workspace, laid out from its resources, and is minimized
 * rather than closed when the user closes it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.WinForms.Visualizer
{
    internal class VisualizerForm : Form
    {
        private TabWorkspace MainWorkspace;

        private System.ComponentModel.IContainer components = null;

        public VisualizerForm()
        {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling the close keeps the form and its workspace alive; the base call then
            // raises the Closing event with Cancel already set.
            e.Cancel = true;
            this.WindowState = FormWindowState.Minimized;
            base.OnClosing(e);
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisualizerForm));
            this.MainWorkspace = new Microsoft.Practices.CompositeUI.WinForms.Visualizer.TabWorkspace();
            this.SuspendLayout();
            // 
            // MainWorkspace
            // 
            resources.ApplyResources(this.MainWorkspace, "MainWorkspace");
            this.MainWorkspace.Multiline = true;
            this.MainWorkspace.Name = "MainWorkspace";
            this.MainWorkspace.SelectedIndex = 0;
            // 
            // VisualizerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MainWorkspace);
            this.Name = "VisualizerForm";
            this.ResumeLayout(false);

        }

    }
}
