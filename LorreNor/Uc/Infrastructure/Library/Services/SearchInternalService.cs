/*
 * Keeps one shared list of search providers that subsystems register, each wrapped in a container,
 * and sends search calls out to them. Every operation walks the list in registration order and
 * asks each container for its provider through TryGet. Containers that fail are gathered into a
 * separate list and removed after the loop, because changing a List<T> while a foreach runs over
 * it throws. SearchAll and SearchAllIn join the results of every live provider. SearchFirst,
 * SearchNext and SetFocus hand the call to the first provider whose Sources contain the relevant
 * source.
 */
using System;
using System.Collections.Generic;
using LorreNor.Uc.Cab.Extension;
using LorreNor.Uc.Infrastructure.Interface.Search;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Library.Search;
namespace LorreNor.Uc.Infrastructure.Library.Services
{
    internal class SearchInternalService : ISearchInternalService, ISearchProvider
    {
        /// <summary>
        /// Holds entries in registration order; Register does not check Contains, so the same
        /// provider can appear more than once.
        /// </summary>
        private readonly List<IProviderContainer<ISearchProvider>> providers;

        #region internal items
        public SearchInternalService()
        {
            providers = new List<IProviderContainer<ISearchProvider>>();
        }
        #endregion

        #region Implementation of ISearchInternalService

        /// <summary>
        /// This is an iterator: no provider is queried until the caller enumerates, and each
        /// provider searches its own Sources. The dead containers are only purged if the caller
        /// reads to the end. Register or UnRegister calls made between yields make the loop throw,
        /// so enumeration should finish first.
        /// </summary>
        public IEnumerable<SearchResult> SearchAll(SearchOptions options, String expression)
        {
            List<IProviderContainer<ISearchProvider>> toRemove = new List<IProviderContainer<ISearchProvider>>();

            foreach (IProviderContainer<ISearchProvider> item in providers)
            {
                ISearchProvider provider;
                if (!item.TryGet(out provider))
                {
                    toRemove.Add(item);
                    continue;
                }

                foreach (SearchResult result in provider.SearchAllIn(provider.Sources, options, expression))
                    yield return result;
            }
            // Runs after every provider has been enumerated, so the list is never changed during
            // the loop above.
            foreach (IProviderContainer<ISearchProvider> tr in toRemove)
                providers.Remove(tr);
        }
        #endregion

        #region In System Methods of ISearchService

        public void Register(Guid internalSubsystemId, ISearchProvider provider)
        {
            // The subsystem id is kept in the container; a second Register of the same provider
            // adds a second entry.
            providers.Add(new SearchProviderContainer<ISearchProvider>(internalSubsystemId, provider));
        }
        public void UnRegister(Guid internalSubsystemId, ISearchProvider provider)
        {
            // Entries match on provider reference, and any container with WaiteRemove set is
            // dropped in the same pass, whoever registered it.
            providers.RemoveAll(item => item.WaiteRemove || item.Provider == provider);
        }
        public Boolean Contains(Guid internalSubsystemId, ISearchProvider provider)
        {
            // Containers flagged WaiteRemove count as gone even though they are still in the list.
            return providers.Exists(item => !item.WaiteRemove && item.Provider == provider);
        }
        #endregion

        #region Implementation of ISearchProvider

        /// <summary>
        /// Builds a new list on each read by joining every live provider's sources, with duplicates
        /// kept: providers with 2 and 3 sources give 5 entries.
        /// </summary>
        public List<SearchSource> Sources
        {
            get
            {
                List<SearchSource> sss = new List<SearchSource>();

                List<IProviderContainer<ISearchProvider>> toRemove = new List<IProviderContainer<ISearchProvider>>();

                foreach (IProviderContainer<ISearchProvider> item in providers)
                {
                    ISearchProvider provider;
                    if (!item.TryGet(out provider))
                    {
                        toRemove.Add(item);
                        continue;
                    }

                    sss.AddRange(provider.Sources);
                }

                foreach (IProviderContainer<ISearchProvider> tr in toRemove)
                    providers.Remove(tr);

                return sss;
            }
        }

        /// <summary>
        /// Unlike SearchAll, every provider receives the caller's sources list rather than its own,
        /// so each provider decides what to do with sources it does not own.
        /// </summary>
        public IEnumerable<SearchResult> SearchAllIn(List<SearchSource> sources, SearchOptions options, String expression)
        {
            List<IProviderContainer<ISearchProvider>> toRemove = new List<IProviderContainer<ISearchProvider>>();

            foreach (IProviderContainer<ISearchProvider> item in providers)
            {
                ISearchProvider provider;
                if (!item.TryGet(out provider))
                {
                    toRemove.Add(item);
                    continue;
                }

                foreach (SearchResult result in provider.SearchAllIn(sources, options, expression))
                    yield return result;
            }

            foreach (IProviderContainer<ISearchProvider> tr in toRemove)
                providers.Remove(tr);
        }

        public Boolean SearchFirst(SearchSource source, SearchOptions options, String expression, out SearchResult result)
        {
            result = null;

            List<IProviderContainer<ISearchProvider>> toRemove = new List<IProviderContainer<ISearchProvider>>();

            ISearchProvider ourProvider = null;
            foreach (IProviderContainer<ISearchProvider> item in providers)
            {
                if (!item.TryGet(out ourProvider))
                {
                    toRemove.Add(item);
                    continue;
                }

                // The first provider listing the source wins: if A and B both list S, only A is
                // asked.
                if (ourProvider.Sources.Contains(source))
                    break;

                // Resetting here means that after a full pass with no match, ourProvider is null
                // and the search below is skipped.
                ourProvider = null;
            }
            // With no owning provider the result is false and result stays null; the short-circuit
            // means SearchFirst is only called on a provider that lists the source.
            Boolean success = ourProvider != null && ourProvider.SearchFirst(source, options, expression, out result);

            foreach (IProviderContainer<ISearchProvider> tr in toRemove)
                providers.Remove(tr);

            return success;

        }

        public Boolean SearchNext(SearchResult previous, SearchOptions options, String expression, out SearchResult result)
        {
            result = null;

            List<IProviderContainer<ISearchProvider>> toRemove = new List<IProviderContainer<ISearchProvider>>();

            ISearchProvider ourProvider = null;
            foreach (IProviderContainer<ISearchProvider> item in providers)
            {
                if (!item.TryGet(out ourProvider))
                {
                    toRemove.Add(item);
                    continue;
                }

                // Routing uses the source of the previous result, so previous must not be null,
                // and the same provider that found it continues the search.
                if (ourProvider.Sources.Contains(previous.Source))
                    break;

                ourProvider = null;
            }
            Boolean success = ourProvider != null && ourProvider.SearchNext(previous, options, expression, out result);

            foreach (IProviderContainer<ISearchProvider> tr in toRemove)
                providers.Remove(tr);

            return success;
        }

        public Boolean SetFocus(SearchResult searchResult)
        {
            List<IProviderContainer<ISearchProvider>> toRemove = new List<IProviderContainer<ISearchProvider>>();
            ISearchProvider ourProvider = null;
            foreach (IProviderContainer<ISearchProvider> item in providers)
            {
                if (!item.TryGet(out ourProvider))
                {
                    toRemove.Add(item);
                    continue;
                }

                // The result is routed the same way, to the first live provider that lists its
                // source.
                if (ourProvider.Sources.Contains(searchResult.Source))
                    break;

                ourProvider = null;
            }
            Boolean success = ourProvider != null && ourProvider.SetFocus(searchResult);

            foreach (IProviderContainer<ISearchProvider> tr in toRemove)
                providers.Remove(tr);

            return success;
        }



        #endregion
    }
}
