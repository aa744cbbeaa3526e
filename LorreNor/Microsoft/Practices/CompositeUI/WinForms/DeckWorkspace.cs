/*
 * A control that stacks smart part controls, each docked to fill it, like a deck of cards with one
 * in front. Its public calls go to a WorkspaceComposer that was handed this workspace, and the
 * explicit interface members route the composer's callbacks to the protected virtual On methods.
 * Those methods move controls in Controls and in the hidden set. Hiding or closing a part
 * activates the frontmost remaining part that is neither hidden nor the one leaving. A subclass
 * can override the On methods to change how parts appear.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// Shows smart parts stacked like a deck of cards, each filling the workspace; the active one
    /// is on top, and hiding or closing it brings up the next one.
    /// </summary>
    public class DeckWorkspace : Control, IComposableWorkspace<Control, SmartPartInfo>
    {
        private readonly WorkspaceComposer<Control, SmartPartInfo> composer;
        /// <summary>
        /// Parts hidden with Hide. They stay in Controls, so ActivateTopmost needs this set to pass
        /// over them; Activate and Close take a part back out.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<Control> hidden = new System.Collections.Generic.HashSet<Control>();

        public DeckWorkspace()
        {
            composer = new WorkspaceComposer<Control, SmartPartInfo>(this);
        }

        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;
        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        [Browsable(false)]
        public ReadOnlyCollection<object> SmartParts
        {
            get { return composer.SmartParts; }
        }

        [Browsable(false)]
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
            // An activated part leaves the hidden set; otherwise a later ActivateTopmost would
            // still skip it.
            hidden.Remove(smartPart);
            smartPart.Show();
            // BringToFront moves the part to index 0 of Controls, which is the position
            // ActivateTopmost treats as the top of the deck.
            smartPart.BringToFront();
        }

        protected virtual void OnApplySmartPartInfo(Control smartPart, SmartPartInfo smartPartInfo)
        {
        }

        protected virtual void OnShow(Control smartPart, SmartPartInfo smartPartInfo)
        {
            // Controls.Add puts the new part at the back of the z-order, so it comes to the front
            // only when it is activated.
            smartPart.Dock = DockStyle.Fill;
            Controls.Add(smartPart);
        }

        protected virtual void OnHide(Control smartPart)
        {
            hidden.Add(smartPart);
            smartPart.Hide();
            // The hidden part is both added to the set and passed as leaving. For example, with
            // parts A (front), B and C, hiding A activates B.
            ActivateTopmost(smartPart);
        }

        protected virtual void OnClose(Control smartPart)
        {
            hidden.Remove(smartPart);
            Controls.Remove(smartPart);
            // Runs after Controls.Remove, so the closed part is no longer among the candidates.
            ActivateTopmost(smartPart);
        }

        /// <summary>
        /// Activates the smart part on top of the deck (the first in z-order) that is not hidden.
        /// </summary>
        private void ActivateTopmost(Control leaving)
        {
            // Controls is enumerated front first, so the first match is the topmost part still
            // showing. If nothing matches, no activation happens.
            foreach (Control control in Controls)
            {
                // composer.Contains passes over controls that sit in Controls without having been
                // shown through this workspace.
                if (!ReferenceEquals(control, leaving) && !hidden.Contains(control) && composer.Contains(control))
                {
                    composer.Activate(control);
                    return;
                }
            }
        }

        protected virtual SmartPartInfo OnConvertFrom(ISmartPartInfo source)
        {
            return SmartPartInfo.ConvertTo<SmartPartInfo>(source);
        }

        void IComposableWorkspace<Control, SmartPartInfo>.OnActivate(Control smartPart) { OnActivate(smartPart); }
        void IComposableWorkspace<Control, SmartPartInfo>.OnApplySmartPartInfo(Control smartPart, SmartPartInfo smartPartInfo) { OnApplySmartPartInfo(smartPart, smartPartInfo); }
        void IComposableWorkspace<Control, SmartPartInfo>.OnShow(Control smartPart, SmartPartInfo smartPartInfo) { OnShow(smartPart, smartPartInfo); }
        void IComposableWorkspace<Control, SmartPartInfo>.OnHide(Control smartPart) { OnHide(smartPart); }
        void IComposableWorkspace<Control, SmartPartInfo>.OnClose(Control smartPart) { OnClose(smartPart); }
        SmartPartInfo IComposableWorkspace<Control, SmartPartInfo>.ConvertFrom(ISmartPartInfo source) { return OnConvertFrom(source); }

        void IComposableWorkspace<Control, SmartPartInfo>.RaiseSmartPartActivated(WorkspaceEventArgs e)
        {
            // The delegate is copied first, so a handler removed between the null check and the
            // call cannot cause a call on null.
            EventHandler<WorkspaceEventArgs> handler = SmartPartActivated;
            if (handler != null)
                handler(this, e);
        }

        void IComposableWorkspace<Control, SmartPartInfo>.RaiseSmartPartClosing(WorkspaceCancelEventArgs e)
        {
            EventHandler<WorkspaceCancelEventArgs> handler = SmartPartClosing;
            if (handler != null)
                handler(this, e);
        }
    }
}
