/*
 * Hosts a WinForms user control for the print queue window and hands its presenter to the
 * smart-part framework. The object builder injects a new presenter through the Presenter setter,
 * which links it back to this view and its context. GetSmartPartInfo then exposes that presenter
 * as the window-events subscriber.
 */
using System;
using LorreNor.Factory;
using LorreNor.Uc;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.CorLib.Uc.Infrastructure.Layout
{
	internal partial class PrintServiceView : System.Windows.Forms.UserControl, Microsoft.Practices.CompositeUI.SmartParts.ISmartPartInfoProvider
	{
        public static Guid ViewId
        {
            // Builds a new Guid from the same fixed string on each call, so every call returns an
            // equal value.
            get { return new Guid("52695A2F-6F55-41D7-A573-2BF82520B5C7"); }
        }

        private readonly PresentationContext context;

        private PrintServiceViewPresenter presenter;

        public PrintServiceView(PresentationContext context, IServiceProvider serviceProvider)
        {
            this.context = context;

            InitializeComponent();
        }

        [Microsoft.Practices.ObjectBuilder.CreateNew()]
        public PrintServiceViewPresenter Presenter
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
