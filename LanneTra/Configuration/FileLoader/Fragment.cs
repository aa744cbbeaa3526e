/*
 * Tree node for a fragment, taking its Name from the FragmentInfo it carries next to the position
 * and parent passed to Node.
 */
namespace LanneTra.Configuration.FileLoader
{
    using System.Xml;

    internal class Fragment : Node
    {
        public readonly FragmentInfo FragmentInfo;

        public Fragment(IXmlLineInfo xmlLineInfo, FragmentInfo fragmentInfo, Node parent, int id)
            : base(xmlLineInfo, parent, id)
        {
            FragmentInfo = fragmentInfo;
        }

        public override string Name
        {
            get { return FragmentInfo.Name; }
        }
    }
}
