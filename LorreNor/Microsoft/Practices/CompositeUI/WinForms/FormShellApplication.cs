using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.WinForms.UIElements;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// A Windows Forms application: controls built in a work item get their workspaces and smart
    /// parts registered, and ToolStrips can serve as UI extension sites.
    /// </summary>
    public abstract class WindowsFormsApplication<TWorkItem, TShell> : CabShellApplication<TWorkItem, TShell>
        where TWorkItem : WorkItem, new()
    {
        protected override void AddBuilderStrategies(Builder builder)
        {
            base.AddBuilderStrategies(builder);
            builder.Strategies.AddNew<ControlSmartPartStrategy>(BuilderStage.Initialization);
        }

        protected override void AddUIElementAdapterFactories(IUIElementAdapterFactoryCatalog catalog)
        {
            base.AddUIElementAdapterFactories(catalog);
            catalog.RegisterFactory(new ToolStripUIAdapterFactory());
        }
    }

    /// <summary>
    /// An application whose shell is a form; it runs as long as the form is open.
    /// </summary>
    public abstract class FormShellApplication<TWorkItem, TShell> : WindowsFormsApplication<TWorkItem, TShell>
        where TWorkItem : WorkItem, new()
        where TShell : Form
    {
        protected override void Start(Action disposeAction)
        {
            try
            {
                Application.Run(Shell);
            }
            finally
            {
                if (disposeAction != null)
                    disposeAction();
            }
        }
    }
}
