/*
 * Immutable description of a fragment: its mode, name, body and the source line and column taken
 * from the XML reader.
 */
namespace LanneTra.Configuration.FileLoader
{
    using System.Xml;

    public readonly struct FragmentInfo
    {
        public FragmentInfo(FragmentMode mode, string name, string body, IXmlLineInfo xmlLineInfo)
        {
            Mode = mode;
            Name = name;
            Body = body;

            // Position is copied only when line info exists; otherwise both values are 0, which
            // stands for no known position.
            if (xmlLineInfo != null && xmlLineInfo.HasLineInfo())
            {
                LineNumber = xmlLineInfo.LineNumber;
                LinePosition = xmlLineInfo.LinePosition;
            }
            else
            {
                LineNumber = 0;
                LinePosition = 0;
            }
        }

        public FragmentMode Mode { get; }

        public string Name { get; }

        public string Body { get; }

        public int LineNumber { get; }

        public int LinePosition { get; }
    }
}
