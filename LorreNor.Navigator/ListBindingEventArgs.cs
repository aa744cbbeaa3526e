using System;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Provides data for <see cref="NavigatorList.ListBound"/> event.
    /// </summary>
    public sealed class ListBindingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ListBindingEventArgs"/> class.
        /// </summary>
        /// <param name="listInfo">Represents the list whose binding status has been changed.</param>
        /// <param name="isBound">Indicates whether the list is bound or released.</param>
        public ListBindingEventArgs(NavigatorListInfo listInfo, string columnName, bool isBound)
        {
            // Values are stored as given and never checked, so a null list info or column name
            // reaches event handlers unchanged.
            this.ListInfo = listInfo;
            this.ColumnName = columnName;
            this.IsBound = isBound;
        }

        /// <summary>
        /// Represents the list whose binding status has been changed.
        /// </summary>
        public NavigatorListInfo ListInfo { get; }

        /// <summary>
        /// Name of the column whose binding status changed; stored as given, with no null check.
        /// </summary>
        public string ColumnName { get; }

        /// <summary>
        /// Indicates whether the list is bound or released.
        /// </summary>
        public bool IsBound { get; }
    }
}
