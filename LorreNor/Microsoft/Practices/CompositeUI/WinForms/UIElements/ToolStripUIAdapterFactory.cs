using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.UIElements;

namespace Microsoft.Practices.CompositeUI.WinForms.UIElements
{
    /// <summary>
    /// Provides a type of UIElementAdapter
    /// </summary>
    public class ToolStripUIAdapterFactory : IUIElementAdapterFactory
    {
        /// <summary>
        /// Return UIElementAdapter for UIElement type
        /// </summary>
        /// <param name="uiElement">Ui element.</param>
        /// <returns>UIElementAdapter for uiElement.</returns>
        public IUIElementAdapter GetAdapter(object uiElement)
        {
            if (uiElement is ToolStrip)
                return new ToolStripItemCollectionUIAdapter(((ToolStrip)uiElement).Items); 
            // A single item yields an adapter that inserts new elements right after that item in
            // its owner's collection.
            if (uiElement is ToolStripItem)
                return new ToolStripItemOwnerCollectionUIAdapter((ToolStripItem)uiElement);
            if (uiElement is ToolStripItemCollection)
                return new ToolStripItemCollectionUIAdapter((ToolStripItemCollection)uiElement);

            // Only the three types accepted by Supports reach an adapter; anything else ends here.
            throw new System.ArgumentException("uiElement");    
        }

        /// <summary>
        /// Determines whether [is support element type] [the specified element type].
        /// </summary>
        /// <param name="uiElement"></param>
        /// <returns>True - if element type is support by this factory</returns>
        public bool Supports(object uiElement)
        {
            // This list must match the type checks in GetAdapter, so callers can rely on Supports
            // before asking for an adapter.
            return uiElement is ToolStrip || uiElement is ToolStripItem || uiElement is ToolStripItemCollection;
        }
    }
}
