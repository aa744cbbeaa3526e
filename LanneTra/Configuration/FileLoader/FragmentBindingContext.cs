/*
 * Binding record for a fragment, joining the owning ElementBuilder with the Fragment node and the
 * adapter that delivers it; BindingNode returns that fragment.
 */
namespace LanneTra.Configuration.FileLoader
{
    internal sealed class FragmentBindingContext : BindingContext
    {
        public readonly Fragment Fragment;
        public readonly FragmentAdapter FragmentAdapter;

        public FragmentBindingContext(ElementBuilder elementBuilder, Fragment fragment, FragmentAdapter fragmentAdapter)
            : base(elementBuilder)
        {
            Fragment = fragment;
            FragmentAdapter = fragmentAdapter;
        }

        public override Node BindingNode
        {
            get { return Fragment; }
        }
    }
}
