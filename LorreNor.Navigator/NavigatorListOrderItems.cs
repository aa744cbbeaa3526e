using System;
using LorreNor.Templates;
using LorreNor.Templates.Navigator;

namespace LorreNor.Navigator
{
    /// <summary>
    /// The template composer the navigator sends its orders to.
    /// </summary>
    public static class NavigatorOrderPack
    {
        public const string ComposerAddress = "logicalCatalog://Templates/Navigator/Composers/NavigatorOrderPack";
    }

    /// <summary>
    /// Commands that change the values of a user's list.
    /// </summary>
    public enum NavigatorListValuesManagementCommands
    {
        /// <summary>Adds the given values.</summary>
        AddValues,
        /// <summary>Removes the given values.</summary>
        DeleteValues,
        /// <summary>Replaces all values by the given ones.</summary>
        Recreate,
        /// <summary>Removes all values.</summary>
        Clear
    }

    /// <summary>
    /// Creates a user's list of a list template; the engine fills <see cref="CreatedListInstance"/>.
    /// </summary>
    public class NavigatorCreateListOrderItem : TemplateEngineOrderItem
    {
        public NavigatorCreateListOrderItem(Uri templateAddress, string userId, string listName)
        {
            if (string.IsNullOrEmpty(listName))
                throw new ArgumentNullException(nameof(listName));
            TemplateAddress = templateAddress ?? throw new ArgumentNullException(nameof(templateAddress));
            UserId = userId;
            ListName = listName;
        }

        public Uri TemplateAddress { get; }

        public string UserId { get; }

        public string ListName { get; }

        /// <summary>Days the list is kept after its last use.</summary>
        public int LifeDays { get; set; }

        public int Status { get; set; }

        /// <summary>The list created, when the order succeeded.</summary>
        public NavigatorListInstance CreatedListInstance { get; set; }
    }

    /// <summary>
    /// Drops a user's list.
    /// </summary>
    public class NavigatorDropListOrderItem : TemplateEngineOrderItem
    {
        public NavigatorDropListOrderItem(Uri templateAddress, long listId)
        {
            TemplateAddress = templateAddress ?? throw new ArgumentNullException(nameof(templateAddress));
            ListId = listId;
        }

        public Uri TemplateAddress { get; }

        public long ListId { get; }
    }

    /// <summary>
    /// Runs a values command on a user's list; the engine reports the new number of values and the
    /// time of the change.
    /// </summary>
    public class NavigatorListValuesManagementOrderItem : TemplateEngineOrderItem
    {
        public NavigatorListValuesManagementOrderItem(Uri templateAddress, long listId, NavigatorListValuesManagementCommands command)
        {
            TemplateAddress = templateAddress ?? throw new ArgumentNullException(nameof(templateAddress));
            ListId = listId;
            Command = command;
        }

        public Uri TemplateAddress { get; }

        public long ListId { get; }

        public NavigatorListValuesManagementCommands Command { get; }

        /// <summary>Key values the command applies to (none for <see cref="NavigatorListValuesManagementCommands.Clear"/>).</summary>
        public Array Values { get; set; }

        public long NewCount { get; set; }

        public DateTime NewChangeDate { get; set; }
    }
}
