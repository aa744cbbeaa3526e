using System;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.WinForms.UIElements
{
    /// <summary>
    /// An item represention adapter for <see cref="ToolStripItem.Owner"></see>
    /// </summary>
    public class ToolStripItemOwnerCollectionUIAdapter : ToolStripItemCollectionUIAdapter
    {
        private ToolStripItem item;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolStripItemOwnerCollectionUIAdapter"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ToolStripItemOwnerCollectionUIAdapter(ToolStripItem item)
            : base(item.Owner.Items)
        {
            
            // The base constructor has already read item.Owner.Items, so an item with no owner
            // fails before this line.
            this.item = item;
            // Follows the anchor when it moves to another strip, so inserts keep landing next to
            // it.
            item.OwnerChanged += this.item_OwnerChanged;
        }

        /// <summary>
        /// Gets the inserting index.
        /// </summary>
        /// <param name="uiElement">The ui element that will be inserted into collection.</param>
        /// <returns></returns>
        protected override int GetInsertingIndex(object uiElement)
        {
            // The uiElement must be next to the pointed element (this.item)
            int index = this.InternalCollection.IndexOf(this.item);
            // The anchor is not in the tracked collection, so there is no position to insert
            // after.
            if (index < 0)
                throw new InvalidOperationException();
            // An anchor at index 2 gives 3, right after it.
            return index + 1;
        }

        void item_OwnerChanged(object sender, EventArgs e)
        {
            // With no owner the collection becomes null and Add throws until the item is owned
            // again.
            this.InternalCollection = this.item.Owner == null ? null : this.item.Owner.Items;
        }

    }
}
