using System;

namespace LorreNor.ThesAccess.Controls
{
    /// <summary>
    /// Decribes the sortorder that can be applied to an enumerable protion of a list instance.
    /// </summary>
    [Serializable]
    public class ControlSortOrder : SortOrder
    {
        /// <summary>
        /// Default constructor for control
        /// </summary>
        public ControlSortOrder() : base( ) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlSortOrder"/> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="direction">The direction.</param>
        public ControlSortOrder(string propertyName, SortOrderDirection direction) : base( propertyName, direction )    { }
       
    }
}
