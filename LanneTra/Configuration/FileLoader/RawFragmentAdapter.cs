/*
 * Adds the reflected AddFragment method and the parent type to FragmentAdapter, so fragment
 * adapters can be described and compared as one type without their type argument.
 */
namespace LanneTra.Configuration.FileLoader
{
    using System;
    using System.Reflection;

    internal abstract class RawFragmentAdapter : FragmentAdapter, IEquatable<RawFragmentAdapter>
    {
        public readonly MethodInfo AddFragmentMethodInfo;
        public readonly Type ParentType;

        public abstract bool Equals(RawFragmentAdapter other);

        protected RawFragmentAdapter(MethodInfo addFragmentMethodInfo, Type parentType, FragmentMode mode)
            : base(mode)
        {
            AddFragmentMethodInfo = addFragmentMethodInfo;
            ParentType = parentType;
        }
    }
}
