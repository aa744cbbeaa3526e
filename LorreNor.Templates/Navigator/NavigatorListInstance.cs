using System;

namespace LorreNor.Templates.Navigator
{
    /// <summary>
    /// A user's list of key values kept on the server: id, name, owner, number of values and dates.
    /// </summary>
    [Serializable]
    public class NavigatorListInstance
    {
        public NavigatorListInstance(long listId, string name, string owner)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            ListId = listId;
            Name = name;
            Owner = owner;
        }

        public long ListId { get; }

        public string Name { get; }

        public string Owner { get; }

        public long Count { get; set; }

        /// <summary>Dates are kept in UTC.</summary>
        public DateTime CreationDate { get; set; }

        public DateTime ChangeDate { get; set; }

        public DateTime LastAccessTime { get; set; }
    }
}
