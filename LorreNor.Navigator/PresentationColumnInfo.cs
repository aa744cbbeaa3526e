namespace LorreNor.Navigator
{
    /// <summary>
    /// Saved visibility and visual position of one data grid column, reapplied after a reload.
    /// </summary>
    internal sealed class PresentationColumnInfo
    {
        public PresentationColumnInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool Hidden { get; set; }

        public int Position { get; set; }
    }
}
