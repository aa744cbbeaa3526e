using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.Utility;

namespace Microsoft.Practices.CompositeUI.WinForms.UIElements
{
    /// <summary>
    /// An item represention adapter for <see cref="System.Windows.Forms.ToolStripItem"/>
    /// </summary>
    public class ToolStripItemCollectionUIAdapter :  UIElementAdapter<System.Windows.Forms.ToolStripItem>
    {
        /// <summary>
        /// Can become null in the owner-tracking subclass when the anchor item loses its owner.
        /// </summary>
        private ToolStripItemCollection collection;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolStripItemCollectionUIAdapter"/> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public ToolStripItemCollectionUIAdapter(System.Windows.Forms.ToolStripItemCollection collection)
        {
            Guard.ArgumentNotNull(collection, "collection");

            this.collection = collection;
        }

        /// <summary>
        /// Add uiElement and its child uiElements to the cotainer that built by
        /// this UIElementAdapter.
        /// </summary>
        /// <param name="uiElement">The ui element.</param>
        protected override System.Windows.Forms.ToolStripItem Add(System.Windows.Forms.ToolStripItem uiElement)
        {
            // Null only when the collection was cleared, as when an anchor item has no owner;
            // there is then nowhere to add to.
            if (this.InternalCollection == null)
                throw new InvalidOperationException();
            this.InternalCollection.Insert(this.GetInsertingIndex(uiElement), uiElement);
            return uiElement;
        }

        /// <summary>
        /// Removes the element
        /// </summary>
        /// <param name="uiElement">The ui element.</param>
        protected override void Remove(System.Windows.Forms.ToolStripItem uiElement)
        {
            // Removes from whichever strip owns the item now, not from this adapter's collection,
            // so it still works after the item moved; an unowned item is left as is.
            if (uiElement.Owner != null)
                uiElement.Owner.Items.Remove(uiElement);
        }

        /// <summary>
        /// Appends by default: with 3 items in the collection the new element goes to index 3.
        /// </summary>
        protected virtual int GetInsertingIndex(object uiElement)
        {
            return this.collection.Count;
            
        }

        protected ToolStripItemCollection InternalCollection
        {
            get { return this.collection; }
            set { this.collection = value; }
        }

    }
}
