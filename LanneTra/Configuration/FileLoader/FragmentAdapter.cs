/*
 * Base for adapters that deliver a fragment to the parent's building; it keeps the FragmentMode
 * and declares the typed call that subclasses implement with a bool result.
 */
namespace LanneTra.Configuration.FileLoader
{
    internal abstract class FragmentAdapter
    {
        public readonly FragmentMode Mode;

        public abstract bool TryCallFragmentHandler(object building,
                                                    Fragment fragment,
                                                    ElementInfo parentElement,
                                                    ParserLoggerContainer logger,
                                                    string configurationFilePath);

        protected FragmentAdapter(FragmentMode mode)
        {
            Mode = mode;
        }
    }
}
