/*
 * Passes one fragment to each raw adapter in the list, in list order, handing every one the same
 * building, fragment, parent element, logger and file path. The result is true only when every
 * adapter reports success. The mode is given to the base class, and this class does not read it.
 */
using System.Collections.Generic;

namespace LanneTra.Configuration.FileLoader
{
    /// <summary>
    /// Fans a single fragment out to several adapters. Every adapter is called even after one
    /// fails.
    /// </summary>
    internal class CompositeFragmentAdapter : FragmentAdapter
    {
        private readonly IList<RawFragmentAdapter> fragmentAdapters;

        public CompositeFragmentAdapter(IList<RawFragmentAdapter> fragmentAdapters,
                                        FragmentMode mode) : base(mode)
        {
            this.fragmentAdapters = fragmentAdapters;
        }

        public override bool TryCallFragmentHandler(object building,
                                                    Fragment fragment,
                                                    ElementInfo parentElement,
                                                    ParserLoggerContainer logger,
                                                    string configurationFilePath)
        {
            // Starts true, so an empty adapter list returns true. Any single failure clears it for
            // good, so for three adapters returning true, false, true, the method returns false.
            var anyResult = true;

            foreach (var adapter in fragmentAdapters)
            {
                if (!adapter.TryCallFragmentHandler(building, fragment,
                                                    parentElement, logger,
                                                    configurationFilePath))
                {
                    anyResult = false;
                }
            }

            return anyResult;
        }
    }
}
