/*
 * Represents a slash-separated element path as a query tested against an element and its
 * ancestors. CreateInstance splits the path and stores it reversed, so Match compares the
 * innermost name with the current element first and then steps outward through ParentElement.
 * Equality compares stored names in order with ordinal comparison, and the hash is computed once
 * in the constructor.
 */
namespace LanneTra.Configuration.FileLoader
{
    using System;
    using System.Linq;

    /// <summary>
    /// Query for .NET XML file loader.
    /// </summary>
    internal class XmlLoaderQuery : IEquatable<XmlLoaderQuery>
    {
        private readonly string[] elementsPath;
        private readonly int hashCode;

        private XmlLoaderQuery(string[] elementsPath)
        {
            this.elementsPath = elementsPath;
            this.hashCode = 0;

            foreach (var element in this.elementsPath)
            {
                // XOR ignores order, so "a/b" and "b/a" share a hash while Equals still tells them
                // apart.
                this.hashCode ^= element.GetHashCode() * 397;
            }
        }

        public static XmlLoaderQuery CreateInstance(string elementPath)
        {
            var elements = elementPath.Split('/');
            // Reversing puts the last segment first: "root/child/leaf" becomes leaf, child, root,
            // the order in which Match walks from an element up to its ancestors.
            Array.Reverse(elements);

            return new XmlLoaderQuery(elements);
        }

        public bool Equals(XmlLoaderQuery other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (this.elementsPath.Length != other.elementsPath.Length)
            {
                return false;
            }

            for (var i = 0; i < this.elementsPath.Length; i++)
            {
                if (!this.elementsPath[i].Equals(other.elementsPath[i], StringComparison.Ordinal))
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((XmlLoaderQuery)obj);
        }

        public override int GetHashCode()
        {
            return this.hashCode;
        }

        /// <summary>
        /// Matches when the path is a suffix of the element's ancestry: "child/leaf" matches leaf
        /// under child at any depth, but fails if the parent chain ends before every name is
        /// checked.
        /// </summary>
        internal bool Match(ElementContext context)
        {
            for (var i = 0; i < this.elementsPath.Length; i++)
            {
                if (context == null)
                {
                    return false;
                }

                var elementName = this.elementsPath[i];

                if (!elementName.Equals(context.ElementInfo.Name.LocalName, StringComparison.Ordinal))
                {
                    return false;
                }

                context = context.ParentElement;
            }

            return true;
        }
    }
}
