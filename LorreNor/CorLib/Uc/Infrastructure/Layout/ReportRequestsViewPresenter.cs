/*
 * Presenter for the report requests view. Title and Description return the same fixed Russian
 * caption, and every window lifecycle callback does nothing.
 */
using LorreNor.Uc;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.CorLib.Uc.Infrastructure.Layout
{
	internal class ReportRequestsViewPresenter : Presenter<ReportRequestsView>, Microsoft.Practices.CompositeUI.SmartParts.ISmartPartInfo, LorreNor.Uc.Infrastructure.Interface.Services.IWindowEventsSubscriber
	{
        /// <summary>
        /// Set by the view's Presenter setter to the view's own PresentationContext.
        /// </summary>
        public PresentationContext Context { get; set; }

        public string Description
        {
            get { return "Заявки отчетной системы"; }
            // Assigned values are discarded, so the caption cannot be changed from outside.
            set { }
        }
        public string Title
        {
            get { return "Заявки отчетной системы"; }
            set { }
        }

        public void OnLoad()
        {
        }

        public void OnActivate()
        {
        }

        public void OnDeactivate()
        {
        }

        /// <summary>
        /// Does not set eventArgs.Cancel, so this presenter never blocks closing. The same holds
        /// for OnClosing.
        /// </summary>
        public void OnBeforeClosing(WindowCloseContextBase closeContext, System.ComponentModel.CancelEventArgs eventArgs)
        {
        }

        public void OnChildClosed(WindowCloseContextBase closeContext)
        {
        }

        public void OnClosing(WindowCloseContextBase closeContext, System.ComponentModel.CancelEventArgs eventArgs)
        {
        }

        public void OnClosed(WindowCloseContextBase closeContext)
        {
        }

        public void OnUnload()
        {
        }
	}
}
