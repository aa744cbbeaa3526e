/*
 * Declares an internal, member-less attribute class in System.Runtime.CompilerServices.
 */
using System;

namespace System.Runtime.CompilerServices
{
    internal sealed class IsReadOnlyAttribute : Attribute
    {
        public IsReadOnlyAttribute() { }
    }
}
