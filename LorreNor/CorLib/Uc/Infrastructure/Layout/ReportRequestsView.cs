/*
 * Hosts the report-request control inside a WinForms user control for the report requests window.
 * The constructor builds the control through the default factory and places it in the ElementHost.
 * The injected presenter is wired back to this view and exposed through GetSmartPartInfo as the
 * window-events subscriber.
 */
using System;
using LorreNor.Factory;
using LorreNor.Uc;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.CorLib.Uc.Infrastructure.Layout
{
	internal partial class ReportRequestsView : System.Windows.Forms.UserControl, Microsoft.Practices.CompositeUI.SmartParts.ISmartPartInfoProvider
	{
        public static Guid ViewId
        {
            get { return new Guid("070C87B2-5A75-4AE9-9260-EAD10518810F"); }
        }

        private readonly PresentationContext context;

        private ReportRequestsViewPresenter presenter;

        public ReportRequestsView(PresentationContext context, IServiceProvider serviceProvider)
        {
            this.context = context;

            // Must run before the hosted control is assigned, because elementHost is created here.
            InitializeComponent();

            IReportRequestControl rrc = LorreNor.Factory.FactoryServiceHelpers.CreateInstance<IReportRequestControl>(LorreNor.Factory.FactoryService.Default);
            rrc.Initialize(serviceProvider);
            // The cast through object compiles for any interface instance, but it throws
            // InvalidCastException at run time if the factory's object is not a WPF UIElement.
            this.elementHost.Child = (System.Windows.UIElement)(object)rrc;
        }

        [Microsoft.Practices.ObjectBuilder.CreateNew()]
        public ReportRequestsViewPresenter Presenter
        {
            set
            {
                presenter = value;
                presenter.View = this;
                presenter.Context = context;
            }
        }

        public Microsoft.Practices.CompositeUI.SmartParts.ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            if (smartPartInfoType == typeof(IWindowEventsSubscriber))
                return presenter;

            return null;
        }       
    }
}
