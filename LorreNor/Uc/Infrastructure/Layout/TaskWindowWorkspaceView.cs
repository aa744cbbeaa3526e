/*
 * Hosts a TaskWindowWorkspace docking manager inside a user control that scrolls automatically,
 * with unpinned tab areas on all four edges and auto-hide controls, all owned by that workspace.
 * InitializeComponent builds and styles everything between BeginInit and EndInit, and the
 * constructor then gives the workspace its name. A handler is attached to the workspace's
 * dock-change event but takes no action.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Infragistics.Win.UltraWinDock;

namespace LorreNor.Uc.Infrastructure.Layout
{
	public class TaskWindowWorkspaceView : System.Windows.Forms.UserControl
	{
        private Infragistics.Win.UltraWinDock.AutoHideControl _MainWorkspaceViewAutoHideControl;
		/// <summary>
		/// Created with the components container and given this control as HostControl, so it docks
		/// panes into this view.
		/// </summary>
		private TaskWindowWorkspace dockWorkspace;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _MainWorkspaceViewUnpinnedTabAreaLeft;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _MainWorkspaceViewUnpinnedTabAreaTop;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _MainWorkspaceViewUnpinnedTabAreaBottom;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _MainWorkspaceViewUnpinnedTabAreaRight;
		private Microsoft.Practices.CompositeUI.SmartParts.SmartPartInfoProvider infoProvider;
        private Infragistics.Win.UltraWinDock.AutoHideControl _TaskWindowWorkspaceViewAutoHideControl;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _TaskWindowWorkspaceViewUnpinnedTabAreaTop;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _TaskWindowWorkspaceViewUnpinnedTabAreaBottom;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _TaskWindowWorkspaceViewUnpinnedTabAreaLeft;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _TaskWindowWorkspaceViewUnpinnedTabAreaRight;
                /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Initializes component
        /// </summary>
        public TaskWindowWorkspaceView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Must come after InitializeComponent, which creates the workspace and sets its name
            // to an empty string.
            dockWorkspace.WorkspaceName = "TaskWindowWorkspace";
        }
        /// <summary>
        /// Wired to AfterDockChange, but it has no body, so dock changes trigger nothing here.
        /// </summary>
        private void DockWorkspaceAfterDockChangeHandler(object sender, PaneEventArgs e)
        {
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Also disposes dockWorkspace, because it was created inside this container.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            infoProvider = new Microsoft.Practices.CompositeUI.SmartParts.SmartPartInfoProvider();
            _MainWorkspaceViewAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            dockWorkspace = new TaskWindowWorkspace(components);
            _TaskWindowWorkspaceViewUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _TaskWindowWorkspaceViewUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _TaskWindowWorkspaceViewUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _TaskWindowWorkspaceViewUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _TaskWindowWorkspaceViewAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            _MainWorkspaceViewUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _MainWorkspaceViewUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _MainWorkspaceViewUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _MainWorkspaceViewUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            ((System.ComponentModel.ISupportInitialize)(dockWorkspace)).BeginInit();
            SuspendLayout();
            // 
            // _MainWorkspaceViewAutoHideControl
            // 
            this._MainWorkspaceViewAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._MainWorkspaceViewAutoHideControl.Location = new System.Drawing.Point(0, 0);
            this._MainWorkspaceViewAutoHideControl.Name = "_MainWorkspaceViewAutoHideControl";
            this._MainWorkspaceViewAutoHideControl.Owner = dockWorkspace;
            this._MainWorkspaceViewAutoHideControl.Size = new System.Drawing.Size(0, 468);
            this._MainWorkspaceViewAutoHideControl.TabIndex = 4;
            // 
            // dockWorkspace
            // 
            dockWorkspace.AnimationSpeed = Infragistics.Win.UltraWinDock.AnimationSpeed.StandardSpeedPlus10;
            dockWorkspace.AutoHideDelay = 100;
            dockWorkspace.CaptionButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007ScrollbarButton;
            dockWorkspace.CompressUnpinnedTabs = false;
            dockWorkspace.DefaultGroupSettings.PinButtonBehavior = Infragistics.Win.UltraWinDock.PinButtonBehavior.ResetGroupPinState;
            dockWorkspace.DefaultGroupSettings.TabLocation = Infragistics.Win.UltraWinDock.Location.Bottom;
            dockWorkspace.DefaultGroupSettings.TabSizing = Infragistics.Win.UltraWinTabs.TabSizing.Fixed;
            dockWorkspace.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Solid2007Window;
            dockWorkspace.DefaultPaneSettings.CanDisplayAsMdiChild = Infragistics.Win.DefaultableBoolean.False;
            dockWorkspace.DefaultPaneSettings.PaddingBottom = 0;
            dockWorkspace.DefaultPaneSettings.PaddingLeft = 0;
            dockWorkspace.DefaultPaneSettings.PaddingRight = 0;
            dockWorkspace.DefaultPaneSettings.PaddingTop = 0;
            dockWorkspace.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.Solid;
            dockWorkspace.HostControl = this;
            dockWorkspace.ImageSizeCaption = new System.Drawing.Size(12, 12);
            dockWorkspace.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.CascadingWindows;
            dockWorkspace.SaveSettingsFormat = Infragistics.Win.SaveSettingsFormat.Xml;
            dockWorkspace.ShowDisabledButtons = false;
            dockWorkspace.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
            dockWorkspace.ShowUnpinnedTabAreas = Infragistics.Win.DefaultableBoolean.True;
            dockWorkspace.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.Office2007;
            dockWorkspace.WorkspaceName = "";
            dockWorkspace.AfterDockChange += new Infragistics.Win.UltraWinDock.PaneEventHandler(DockWorkspaceAfterDockChangeHandler);
            // 
            // _TaskWindowWorkspaceViewUnpinnedTabAreaLeft
            // 
            this._TaskWindowWorkspaceViewUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._TaskWindowWorkspaceViewUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._TaskWindowWorkspaceViewUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._TaskWindowWorkspaceViewUnpinnedTabAreaLeft.Name = "_TaskWindowWorkspaceViewUnpinnedTabAreaLeft";
            this._TaskWindowWorkspaceViewUnpinnedTabAreaLeft.Owner = dockWorkspace;
            this._TaskWindowWorkspaceViewUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 495);
            this._TaskWindowWorkspaceViewUnpinnedTabAreaLeft.TabIndex = 0;
            // 
            // _TaskWindowWorkspaceViewUnpinnedTabAreaRight
            // 
            this._TaskWindowWorkspaceViewUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._TaskWindowWorkspaceViewUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._TaskWindowWorkspaceViewUnpinnedTabAreaRight.Location = new System.Drawing.Point(721, 0);
            this._TaskWindowWorkspaceViewUnpinnedTabAreaRight.Name = "_TaskWindowWorkspaceViewUnpinnedTabAreaRight";
            this._TaskWindowWorkspaceViewUnpinnedTabAreaRight.Owner = dockWorkspace;
            this._TaskWindowWorkspaceViewUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 495);
            this._TaskWindowWorkspaceViewUnpinnedTabAreaRight.TabIndex = 1;
            // 
            // _TaskWindowWorkspaceViewUnpinnedTabAreaTop
            // 
            this._TaskWindowWorkspaceViewUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._TaskWindowWorkspaceViewUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._TaskWindowWorkspaceViewUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._TaskWindowWorkspaceViewUnpinnedTabAreaTop.Name = "_TaskWindowWorkspaceViewUnpinnedTabAreaTop";
            this._TaskWindowWorkspaceViewUnpinnedTabAreaTop.Owner = dockWorkspace;
            this._TaskWindowWorkspaceViewUnpinnedTabAreaTop.Size = new System.Drawing.Size(721, 0);
            this._TaskWindowWorkspaceViewUnpinnedTabAreaTop.TabIndex = 2;
            // 
            // _TaskWindowWorkspaceViewUnpinnedTabAreaBottom
            // 
            this._TaskWindowWorkspaceViewUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._TaskWindowWorkspaceViewUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._TaskWindowWorkspaceViewUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 495);
            this._TaskWindowWorkspaceViewUnpinnedTabAreaBottom.Name = "_TaskWindowWorkspaceViewUnpinnedTabAreaBottom";
            this._TaskWindowWorkspaceViewUnpinnedTabAreaBottom.Owner = dockWorkspace;
            this._TaskWindowWorkspaceViewUnpinnedTabAreaBottom.Size = new System.Drawing.Size(721, 0);
            this._TaskWindowWorkspaceViewUnpinnedTabAreaBottom.TabIndex = 3;
            // 
            // _TaskWindowWorkspaceViewAutoHideControl
            // 
            this._TaskWindowWorkspaceViewAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._TaskWindowWorkspaceViewAutoHideControl.Location = new System.Drawing.Point(0, 0);
            this._TaskWindowWorkspaceViewAutoHideControl.Name = "_TaskWindowWorkspaceViewAutoHideControl";
            this._TaskWindowWorkspaceViewAutoHideControl.Owner = dockWorkspace;
            this._TaskWindowWorkspaceViewAutoHideControl.Size = new System.Drawing.Size(0, 495);
            this._TaskWindowWorkspaceViewAutoHideControl.TabIndex = 4;
            // 
            // _MainWorkspaceViewUnpinnedTabAreaTop
            // 
            this._MainWorkspaceViewUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._MainWorkspaceViewUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._MainWorkspaceViewUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._MainWorkspaceViewUnpinnedTabAreaTop.Name = "_MainWorkspaceViewUnpinnedTabAreaTop";
            this._MainWorkspaceViewUnpinnedTabAreaTop.Owner = dockWorkspace;
            this._MainWorkspaceViewUnpinnedTabAreaTop.Size = new System.Drawing.Size(721, 0);
            this._MainWorkspaceViewUnpinnedTabAreaTop.TabIndex = 2;
            // 
            // _MainWorkspaceViewUnpinnedTabAreaBottom
            // 
            this._MainWorkspaceViewUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._MainWorkspaceViewUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._MainWorkspaceViewUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 495);
            this._MainWorkspaceViewUnpinnedTabAreaBottom.Name = "_MainWorkspaceViewUnpinnedTabAreaBottom";
            this._MainWorkspaceViewUnpinnedTabAreaBottom.Owner = dockWorkspace;
            this._MainWorkspaceViewUnpinnedTabAreaBottom.Size = new System.Drawing.Size(721, 0);
            this._MainWorkspaceViewUnpinnedTabAreaBottom.TabIndex = 3;
            // 
            // _MainWorkspaceViewUnpinnedTabAreaLeft
            // 
            this._MainWorkspaceViewUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._MainWorkspaceViewUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._MainWorkspaceViewUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._MainWorkspaceViewUnpinnedTabAreaLeft.Name = "_MainWorkspaceViewUnpinnedTabAreaLeft";
            this._MainWorkspaceViewUnpinnedTabAreaLeft.Owner = dockWorkspace;
            this._MainWorkspaceViewUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 495);
            this._MainWorkspaceViewUnpinnedTabAreaLeft.TabIndex = 0;
            // 
            // _MainWorkspaceViewUnpinnedTabAreaRight
            // 
            this._MainWorkspaceViewUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._MainWorkspaceViewUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._MainWorkspaceViewUnpinnedTabAreaRight.Location = new System.Drawing.Point(721, 0);
            this._MainWorkspaceViewUnpinnedTabAreaRight.Name = "_MainWorkspaceViewUnpinnedTabAreaRight";
            this._MainWorkspaceViewUnpinnedTabAreaRight.Owner = dockWorkspace;
            this._MainWorkspaceViewUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 495);
            this._MainWorkspaceViewUnpinnedTabAreaRight.TabIndex = 1;
            // 
            // TaskWindowWorkspaceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this._MainWorkspaceViewAutoHideControl);
            this.Controls.Add(this._TaskWindowWorkspaceViewAutoHideControl);
            this.Controls.Add(this._MainWorkspaceViewUnpinnedTabAreaLeft);
            this.Controls.Add(this._MainWorkspaceViewUnpinnedTabAreaTop);
            this.Controls.Add(this._MainWorkspaceViewUnpinnedTabAreaBottom);
            this.Controls.Add(this._MainWorkspaceViewUnpinnedTabAreaRight);
            this.Controls.Add(this._TaskWindowWorkspaceViewUnpinnedTabAreaTop);
            this.Controls.Add(this._TaskWindowWorkspaceViewUnpinnedTabAreaBottom);
            this.Controls.Add(this._TaskWindowWorkspaceViewUnpinnedTabAreaLeft);
            this.Controls.Add(this._TaskWindowWorkspaceViewUnpinnedTabAreaRight);
            this.Name = "TaskWindowWorkspaceView";
            this.Size = new System.Drawing.Size(721, 495);
            ((System.ComponentModel.ISupportInitialize)(dockWorkspace)).EndInit();
            ResumeLayout(false);

        }
	}
}
