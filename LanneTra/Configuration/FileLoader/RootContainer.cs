/*
 * Top of the configuration tree: it has no parent, has id 0, and is named "/".
 */
using System.Xml;
using JetBrains.Annotations;

namespace LanneTra.Configuration.FileLoader
{
	internal class RootContainer : Node
	{
		[NotNull] private const string RootName = "/";

		public RootContainer([CanBeNull] IXmlLineInfo xmlLineInfo) : base(xmlLineInfo, null, 0)
		{
		}

		public override string Name => RootName;
	}
}
