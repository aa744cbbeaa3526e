/*
 * Gives one subsystem its own view of the shared internal search service. It is built with that
 * subsystem's id and the internal service, and it forwards every call unchanged except that the id
 * is added to Register, UnRegister and Contains. Searches, Sources and SetFocus are not filtered
 * by subsystem. They therefore reach providers registered by every subsystem, not only this one.
 */
using System;
using System.Collections.Generic;
using LorreNor.Uc.Cab.Extension;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Search;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Providers;
namespace LorreNor.Uc.Infrastructure.Library.Services
{
    internal class SearchService : ISearchService, ISearchProvider
    {
        private readonly ISearchInternalService sis;
        private readonly Guid subsystemPrivateId;
        #region  External System Methods of ISearchService

        /// <summary>
        /// Neither argument is checked here, so a null internal service only fails at the first
        /// forwarded call.
        /// </summary>
        public SearchService(Guid subsystemPrivateId, ISearchInternalService sis)
        {
            this.subsystemPrivateId = subsystemPrivateId;
            this.sis = sis;
        }

        public IEnumerable<SearchResult> SearchAll(SearchOptions options, String expression)
        {
            return sis.SearchAll(options, expression);
        }


        /// <summary>
        /// The provider is recorded under this subsystem's id, and the id is held in the shared
        /// list's container.
        /// </summary>
        public void Register(ISearchProvider provider)
        {
            sis.Register(subsystemPrivateId, provider);
        }
        public void UnRegister(ISearchProvider provider)
        {
            sis.UnRegister(subsystemPrivateId, provider);
        }
        public Boolean Contains(ISearchProvider provider)
        {
            return sis.Contains(subsystemPrivateId, provider);
        }
        #endregion
        #region Implementation of ISearchProvider

        public List<SearchSource> Sources
        {
            // Each read returns a new list joined from all live providers across subsystems.
            get { return sis.Sources; }
        }

        /// <summary>
        /// The results are lazy: no provider is queried until the caller enumerates them.
        /// </summary>
        public IEnumerable<SearchResult> SearchAllIn(List<SearchSource> sources, SearchOptions options, String expression)
        {
            return sis.SearchAllIn(sources, options, expression);
        }

        public Boolean SearchFirst(SearchSource source, SearchOptions options, String expression, out SearchResult result)
        {
            return sis.SearchFirst(source, options, expression, out result);
        }

        public Boolean SearchNext(SearchResult previous, SearchOptions options, String expression, out SearchResult result)
        {
            return sis.SearchNext(previous, options, expression, out result);
        }

        public Boolean SetFocus(SearchResult searchResult)
        {
            return sis.SetFocus(searchResult);
        }
        #endregion
    }

}
