/*
 * A TabControl that puts each smart part, docked to fill, on a TabPage of its own, and keeps a map
 * from parts to pages. A WorkspaceComposer handed this workspace drives it through the explicit
 * interface members. Showing a part adds a page, and activating re-adds a hidden page and selects
 * it. Hiding takes the page off the tab strip but keeps it mapped, and closing drops and disposes
 * the page. When the user selects a tab, that selection goes back to the composer as an
 * activation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.WinForms.Visualizer
{
    /// <summary>
    /// Shows every smart part on a tab page of its own, titled by the smart-part info.
    /// </summary>
    public class TabWorkspace : TabControl, IComposableWorkspace<Control, SmartPartInfo>
    {
        private readonly WorkspaceComposer<Control, SmartPartInfo> composer;
        /// <summary>
        /// Holds the pages of both visible and hidden parts. A hidden part's page is out of
        /// TabPages but stays here until the part is closed.
        /// </summary>
        private readonly Dictionary<Control, TabPage> pages = new Dictionary<Control, TabPage>();

        public TabWorkspace()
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

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            TabPage page = SelectedTab;
            // A reverse lookup by reference from the selected page to its part. A null
            // SelectedTab, when no tabs are left, matches nothing.
            foreach (KeyValuePair<Control, TabPage> pair in pages)
            {
                // Skips a part that is already active, for example when the selection change came
                // from OnActivate setting SelectedTab.
                if (ReferenceEquals(pair.Value, page) && !ReferenceEquals(composer.ActiveSmartPart, pair.Key))
                {
                    composer.Activate(pair.Key);
                    break;
                }
            }
        }

        void IComposableWorkspace<Control, SmartPartInfo>.OnActivate(Control smartPart)
        {
            TabPage page;
            // A part that has no page here, because it was never shown in this workspace, is
            // ignored.
            if (!pages.TryGetValue(smartPart, out page))
                return;
            // Puts back a page that OnHide removed. TabPages.Add appends, so the page comes back
            // at the end of the strip rather than in its former place.
            if (!TabPages.Contains(page))
                TabPages.Add(page);
            // Changes the selection only when it differs; a change raises OnSelectedIndexChanged
            // above.
            if (!ReferenceEquals(SelectedTab, page))
                SelectedTab = page;
        }

        void IComposableWorkspace<Control, SmartPartInfo>.OnApplySmartPartInfo(Control smartPart, SmartPartInfo smartPartInfo)
        {
            TabPage page;
            if (pages.TryGetValue(smartPart, out page))
                page.Text = smartPartInfo.Title;
        }

        void IComposableWorkspace<Control, SmartPartInfo>.OnShow(Control smartPart, SmartPartInfo smartPartInfo)
        {
            // The converted info's Title becomes the tab text. Later changes to it arrive through
            // OnApplySmartPartInfo.
            TabPage page = new TabPage(smartPartInfo.Title);
            smartPart.Dock = DockStyle.Fill;
            page.Controls.Add(smartPart);
            // Indexer assignment rather than Add, so showing the same part again overwrites its
            // entry instead of throwing.
            pages[smartPart] = page;
            TabPages.Add(page);
        }

        void IComposableWorkspace<Control, SmartPartInfo>.OnHide(Control smartPart)
        {
            TabPage page;
            // The page is kept with the part still inside it, so OnActivate can put the same page
            // back.
            if (pages.TryGetValue(smartPart, out page))
                TabPages.Remove(page);
        }

        void IComposableWorkspace<Control, SmartPartInfo>.OnClose(Control smartPart)
        {
            TabPage page;
            if (!pages.TryGetValue(smartPart, out page))
                return;
            // The part is taken off the page before the page is disposed, because disposing a
            // TabPage disposes the controls it contains. This leaves the part itself usable.
            pages.Remove(smartPart);
            page.Controls.Remove(smartPart);
            TabPages.Remove(page);
            page.Dispose();
        }

        SmartPartInfo IComposableWorkspace<Control, SmartPartInfo>.ConvertFrom(ISmartPartInfo source)
        {
            return SmartPartInfo.ConvertTo<SmartPartInfo>(source);
        }

        void IComposableWorkspace<Control, SmartPartInfo>.RaiseSmartPartActivated(WorkspaceEventArgs e)
        {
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
