using Infragistics.Practices.CompositeUI.WinForms.UIElements;
using Infragistics.Win;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.WinForms;

namespace Infragistics.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// A form-shell application whose UI extension sites may also be Infragistics toolbar and
    /// explorer-bar elements.
    /// </summary>
    public abstract class IGFormShellApplication<TWorkItem, TShell> : FormShellApplication<TWorkItem, TShell>
        where TWorkItem : WorkItem, new()
        where TShell : System.Windows.Forms.Form
    {
        /// <summary>
        /// When the shell offers the ink button of the Infragistics editors.
        /// </summary>
        protected virtual ShowInkButton ProvideInkSupport
        {
            get { return ShowInkButton.Default; }
        }

        /// <summary>
        /// The ink button setting the shell was created with.
        /// </summary>
        public ShowInkButton InkSupport { get; private set; }

        protected override void AfterShellCreated()
        {
            InkSupport = ProvideInkSupport;
            base.AfterShellCreated();
        }

        protected override void AddUIElementAdapterFactories(IUIElementAdapterFactoryCatalog catalog)
        {
            base.AddUIElementAdapterFactories(catalog);
            catalog.RegisterFactory(new UltraToolbarsUIAdapterFactory());
            catalog.RegisterFactory(new UltraExplorerBarUIAdapterFactory());
        }
    }
}
