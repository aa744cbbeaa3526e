/*
 * A single shared IItemAttributes that never holds anything. Every lookup reports failure with
 * null outputs, Count is zero, and Add throws NotSupportedException, so the one instance can stand
 * in for any item without attributes and can never be changed.
 */
using System;

namespace LanneTra.Configuration
{
    internal sealed class EmptyItemAttributes : IItemAttributes
    {
        public static readonly EmptyItemAttributes Instance = new EmptyItemAttributes();

        /// <summary>
        /// The private constructor leaves Instance as the only object of this type, so all callers
        /// share the same empty value.
        /// </summary>
        private EmptyItemAttributes()
        {
        }

        public int Count => 0;

        InternalNameTable.StoredAttribute IItemAttributes.Add(string regionName, string localName, string value)
        {
            throw new NotSupportedException();
        }

        bool IItemAttributes.TryGetNameVersionAttribute(out string name, out string version)
        {
            name = null;
            version = null;
            return false;
        }

        public bool TryGetNamespace(string rawValue, out IItemNamespaceAttributes value)
        {
            value = null;
            return false;
        }

        public bool TryGet(string namespaceName, string localName, out string value)
        {
            value = null;
            return false;
        }

        public bool TryGetByFullName(string fullName, out string value)
        {
            value = null;
            return false;
        }

        public string GetValueOrDefault(string namespaceName, string localName)
        {
            return default;
        }
    }
}
