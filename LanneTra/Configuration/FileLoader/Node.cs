/*
 * Base for each node of the configuration tree: it holds the parent, the children, the bindings,
 * the source line position and an id. It builds its slash-separated path lazily and caches it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using JetBrains.Annotations;

namespace LanneTra.Configuration.FileLoader
{
	internal abstract class Node
	{
		public readonly Node Parent;
		public readonly IList<Node> ChildNodes;
		public readonly IList<BindingContext> ParentBindings;
		public readonly int LineNumber;
		public readonly int LinePosition;
		public readonly int Id;
		public int IterateIndexChildNode;
		public bool IsValid;
		private string path;

		[SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
		protected Node([CanBeNull] IXmlLineInfo xmlLineInfo, Node parent, int id)
		{
			IterateIndexChildNode = 0;
			Id = id;

			// Without line info both positions stay 0, which is also what LoggerMessage reports
			// when no node is bound.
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

			Parent = parent;
			ChildNodes = new List<Node>();
			ParentBindings = new List<BindingContext>();

			path = null;
		}

		[NotNull] public abstract string Name { get; }

		[NotNull]
		public string Path
		{
			get
			{
				// The path is built once, and later reads return the cached string.
				if (path != null)
					return path;

				if (Parent == null)
				{
					path = "/" + Name;
					return path;
				}

				// The walk stops at the parentless top node, so that node's name is left out: B
				// under A under the root becomes "/A/B". A stack enumerates in reverse push order,
				// which puts the names in top-down order.
				Stack<string> nodeStack = new Stack<string>();

				Node currentNode = this;
				Node parentNode = currentNode.Parent;

				while (parentNode != null)
				{
					nodeStack.Push(currentNode.Name);
					currentNode = parentNode;
					parentNode = currentNode.Parent;
				}

				StringBuilder stringBuilder = new StringBuilder();

				foreach (string nodeName in nodeStack)
				{
					stringBuilder.Append("/");
					stringBuilder.Append(nodeName);
				}

				path = stringBuilder.ToString();
				return path;
			}
		}
	}
}
