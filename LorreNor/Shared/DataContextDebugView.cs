/*
 * Gives the debugger a flat view of a data context. The context's items become an array of
 * per-item wrappers, each shown as value and type and labelled by name.
 */
using System;
using System.Diagnostics;

namespace LorreNor.Shared
{
    internal class DataContextDebugView
    {
        private readonly IDataContext context;

        public DataContextDebugView(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            this.context = context;
        }

        /// <summary>
        /// RootHidden lists the elements directly instead of under an Items node.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public DataContextItemDebugView[] Items
        {
            get
            {
                // Sized from Count and filled by enumeration, so the array is rebuilt on every
                // read.
                DataContextItemDebugView[] items = new DataContextItemDebugView[context.Count];
                int i = 0;
                foreach (var item in context)
                {
                    items[i] = new DataContextItemDebugView(item);

                    ++i;
                }

                return items;
            }
        }
    }

    [DebuggerDisplay("{Item.ItemValue}[{Item.ItemType}]", Name = "{Item.Name}")]
    internal class DataContextItemDebugView
    {
        /// <summary>
        /// Hidden so the item appears once, through Item.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IDataContextItem item;

        public DataContextItemDebugView(IDataContextItem item)
        {
            this.item = item;
        }

        public IDataContextItem Item
        {
            get { return item; }
        }
    }
}
