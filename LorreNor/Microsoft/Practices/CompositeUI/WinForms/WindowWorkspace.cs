/*
 * Hosts each smart part control in a Form of its own. A WindowSmartPartInfo sets the window's
 * look, and a map keeps each control's form. A WorkspaceComposer handed this workspace drives the
 * protected On methods through the explicit interface members. Close from code goes through
 * OnClose, which unhooks the form's events before closing it. A close by the user goes through
 * FormClosing, which raises SmartPartClosing and may cancel, and then FormClosed, which unmaps the
 * part and calls composer.ForceClose. When a form is activated, its part is activated in the
 * composer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// How a <see cref="WindowWorkspace"/> shows a smart part: the window's title, size, place,
    /// border, buttons and whether it is modal.
    /// </summary>
    public class WindowSmartPartInfo : SmartPartInfo
    {
        /// <summary>
        /// These defaults match a normal sizable Form with all caption buttons and a taskbar entry.
        /// Width and Height stay 0, which ApplyInfo reads as using the part's own size.
        /// </summary>
        public WindowSmartPartInfo()
        {
            ControlBox = true;
            MaximizeBox = true;
            MinimizeBox = true;
            ShowInTaskBar = true;
            StartPosition = FormStartPosition.WindowsDefaultLocation;
            FormBorderStyle = FormBorderStyle.Sizable;
        }

        /// <summary>
        /// True shows the window with ShowDialog, so OnShow blocks until that window is closed.
        /// </summary>
        public bool Modal { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        /// <summary>
        /// Read only when StartPosition is Manual.
        /// </summary>
        public Point Location { get; set; }
        public Icon Icon { get; set; }
        public bool ControlBox { get; set; }
        public bool MaximizeBox { get; set; }
        public bool MinimizeBox { get; set; }
        public bool ShowInTaskBar { get; set; }
        public FormStartPosition StartPosition { get; set; }
        public IButtonControl AcceptButton { get; set; }
        public IButtonControl CancelButton { get; set; }
        public FormBorderStyle FormBorderStyle { get; set; }
    }

    /// <summary>
    /// Shows every smart part in a window of its own, owned by the form given; closing the window
    /// closes the smart part and closing the smart part closes the window.
    /// </summary>
    public class WindowWorkspace : IComposableWorkspace<Control, WindowSmartPartInfo>
    {
        private readonly WorkspaceComposer<Control, WindowSmartPartInfo> composer;
        /// <summary>
        /// An entry is removed on either close path, so it exists only while the part's window is
        /// open or hidden.
        /// </summary>
        private readonly Dictionary<Control, Form> windows = new Dictionary<Control, Form>();
        /// <summary>
        /// Null when the parameterless constructor is used. It is passed as the owner to Show and
        /// ShowDialog.
        /// </summary>
        private readonly IWin32Window owner;

        public WindowWorkspace()
            : this(null)
        {
        }

        public WindowWorkspace(IWin32Window owner)
        {
            this.owner = owner;
            composer = new WorkspaceComposer<Control, WindowSmartPartInfo>(this);
        }

        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;
        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        public IWin32Window Owner
        {
            get { return owner; }
        }

        /// <summary>
        /// The windows of the smart parts shown.
        /// </summary>
        public ReadOnlyDictionary<Control, Form> Windows
        {
            // Returns a new read-only wrapper on each call. The wrapper is a view over the live
            // map, so it reflects later shows and closes.
            get { return new ReadOnlyDictionary<Control, Form>(windows); }
        }

        public ReadOnlyCollection<object> SmartParts
        {
            get { return composer.SmartParts; }
        }

        public object ActiveSmartPart
        {
            get { return composer.ActiveSmartPart; }
        }

        public void Activate(object smartPart) { composer.Activate(smartPart); }
        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo) { composer.ApplySmartPartInfo(smartPart, smartPartInfo); }
        public void Close(object smartPart) { composer.Close(smartPart); }
        public void Hide(object smartPart) { composer.Hide(smartPart); }
        public void Show(object smartPart) { composer.Show(smartPart); }
        public void Show(object smartPart, ISmartPartInfo smartPartInfo) { composer.Show(smartPart, smartPartInfo); }

        protected virtual void OnActivate(Control smartPart)
        {
            Form form;
            if (windows.TryGetValue(smartPart, out form))
            {
                // Shows a modeless window that OnHide hid; a form that is running modally is not
                // shown again this way.
                if (!form.Visible && !form.Modal)
                    form.Show(owner);
                form.BringToFront();
                form.Activate();
            }
        }

        protected virtual void OnApplySmartPartInfo(Control smartPart, WindowSmartPartInfo smartPartInfo)
        {
            Form form;
            if (windows.TryGetValue(smartPart, out form))
                ApplyInfo(form, smartPart, smartPartInfo);
        }

        protected virtual void OnShow(Control smartPart, WindowSmartPartInfo smartPartInfo)
        {
            Form form = new Form();
            // Layout is suspended while the part is docked in and the size is set.
            // ResumeLayout(false) then resumes it without forcing a layout pass.
            form.SuspendLayout();
            smartPart.Dock = DockStyle.Fill;
            form.Controls.Add(smartPart);
            ApplyInfo(form, smartPart, smartPartInfo);
            form.ResumeLayout(false);
            // The part is mapped, and the events hooked, before Show or ShowDialog runs, so
            // FindSmartPart already works for events those calls raise.
            windows[smartPart] = form;
            form.FormClosing += WindowFormClosing;
            form.FormClosed += WindowFormClosed;
            // Lets a click on the window activate its part. Parts that are no longer in the
            // composer, or are already active, are skipped.
            form.Activated += delegate { if (composer.Contains(smartPart) && !ReferenceEquals(composer.ActiveSmartPart, smartPart)) composer.Activate(smartPart); };

            // ShowDialog blocks until the dialog ends, and a close by the user runs FormClosing
            // and FormClosed before it returns.
            if (smartPartInfo.Modal)
            {
                // Activation happens while the dialog runs, from its Activated event.
                form.ShowDialog(owner);
            }
            else
                form.Show(owner);
        }

        protected virtual void OnHide(Control smartPart)
        {
            Form form;
            // The form stays mapped and keeps the part inside it, so OnActivate can show it again.
            if (windows.TryGetValue(smartPart, out form))
                form.Hide();
        }

        protected virtual void OnClose(Control smartPart)
        {
            Form form;
            if (!windows.TryGetValue(smartPart, out form))
                return;
            // The part is unmapped and the handlers unhooked before Close. As a result, a close
            // started by the composer raises no SmartPartClosing and does not lead to ForceClose.
            windows.Remove(smartPart);
            form.FormClosing -= WindowFormClosing;
            form.FormClosed -= WindowFormClosed;
            // The part is removed before Dispose, because disposing a form disposes the controls
            // it contains.
            form.Controls.Remove(smartPart);
            form.Close();
            form.Dispose();
        }

        protected virtual WindowSmartPartInfo OnConvertFrom(ISmartPartInfo source)
        {
            return SmartPartInfo.ConvertTo<WindowSmartPartInfo>(source);
        }

        private static void ApplyInfo(Form form, Control smartPart, WindowSmartPartInfo info)
        {
            // A null title becomes an empty caption.
            form.Text = info.Title ?? string.Empty;
            form.ControlBox = info.ControlBox;
            form.MaximizeBox = info.MaximizeBox;
            form.MinimizeBox = info.MinimizeBox;
            form.ShowInTaskbar = info.ShowInTaskBar;
            form.FormBorderStyle = info.FormBorderStyle;
            form.StartPosition = info.StartPosition;
            // A null Icon keeps the form's current icon rather than clearing it.
            if (info.Icon != null)
                form.Icon = info.Icon;
            if (info.StartPosition == FormStartPosition.Manual)
                form.Location = info.Location;
            // A size of zero or less falls back to the part's own size. For example, a 300x200
            // part with Width 0 and Height 400 gets a 300x400 client area.
            int width = info.Width > 0 ? info.Width : smartPart.Width;
            int height = info.Height > 0 ? info.Height : smartPart.Height;
            // ClientSize is the area inside the border, so the window is larger by its frame and
            // caption.
            form.ClientSize = new Size(width, height);
            // Unlike Icon, a null button here does clear an earlier accept or cancel button.
            form.AcceptButton = info.AcceptButton;
            form.CancelButton = info.CancelButton;
        }

        /// <summary>
        /// A reverse lookup by reference. It returns null for a form that OnClose or
        /// WindowFormClosed has already unmapped.
        /// </summary>
        private Control FindSmartPart(Form form)
        {
            foreach (KeyValuePair<Control, Form> pair in windows)
                if (ReferenceEquals(pair.Value, form))
                    return pair.Key;
            return null;
        }

        private void WindowFormClosing(object sender, FormClosingEventArgs e)
        {
            Control smartPart = FindSmartPart((Form)sender);
            // Forms no longer mapped, and parts already gone from the composer, close without
            // raising SmartPartClosing.
            if (smartPart == null || !composer.Contains(smartPart))
                return;
            WorkspaceCancelEventArgs args = new WorkspaceCancelEventArgs(smartPart);
            ((IComposableWorkspace<Control, WindowSmartPartInfo>)this).RaiseSmartPartClosing(args);
            // A handler that sets Cancel keeps the window open and the part shown.
            e.Cancel = args.Cancel;
        }

        private void WindowFormClosed(object sender, FormClosedEventArgs e)
        {
            Form form = (Form)sender;
            Control smartPart = FindSmartPart(form);
            if (smartPart == null)
                return;
            // Unhooked first, so this form raises nothing further into the workspace.
            form.FormClosing -= WindowFormClosing;
            form.FormClosed -= WindowFormClosed;
            windows.Remove(smartPart);
            form.Controls.Remove(smartPart);
            // The part was unmapped above, so any OnClose call for it finds no window and returns.
            // SmartPartClosing was already raised in WindowFormClosing.
            if (composer.Contains(smartPart))
                composer.ForceClose(smartPart);
            form.Dispose();
        }

        void IComposableWorkspace<Control, WindowSmartPartInfo>.OnActivate(Control smartPart) { OnActivate(smartPart); }
        void IComposableWorkspace<Control, WindowSmartPartInfo>.OnApplySmartPartInfo(Control smartPart, WindowSmartPartInfo smartPartInfo) { OnApplySmartPartInfo(smartPart, smartPartInfo); }
        void IComposableWorkspace<Control, WindowSmartPartInfo>.OnShow(Control smartPart, WindowSmartPartInfo smartPartInfo) { OnShow(smartPart, smartPartInfo); }
        void IComposableWorkspace<Control, WindowSmartPartInfo>.OnHide(Control smartPart) { OnHide(smartPart); }
        void IComposableWorkspace<Control, WindowSmartPartInfo>.OnClose(Control smartPart) { OnClose(smartPart); }
        WindowSmartPartInfo IComposableWorkspace<Control, WindowSmartPartInfo>.ConvertFrom(ISmartPartInfo source) { return OnConvertFrom(source); }

        void IComposableWorkspace<Control, WindowSmartPartInfo>.RaiseSmartPartActivated(WorkspaceEventArgs e)
        {
            EventHandler<WorkspaceEventArgs> handler = SmartPartActivated;
            if (handler != null)
                handler(this, e);
        }

        void IComposableWorkspace<Control, WindowSmartPartInfo>.RaiseSmartPartClosing(WorkspaceCancelEventArgs e)
        {
            EventHandler<WorkspaceCancelEventArgs> handler = SmartPartClosing;
            if (handler != null)
                handler(this, e);
        }
    }
}
