/*
 * Tests the shell's search routing. Each SearchService wraps the shared SearchInternalService
 * under its own Guid; registering a provider through it adds the provider's sources to the shell's
 * list. The shell then sends SearchFirst, SearchNext and SetFocus to the provider that owns the
 * source of the query or result. ListSearchProvider is a one-source provider over a string array
 * that matches substrings and records the keys it is asked to focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Search;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Library.Services;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The shell's search: every subsystem registers its search provider through its own
    /// ISearchService wrapper, and the find window searches the sources of all of them through
    /// the shell's ISearchInternalService.
    /// </summary>
    public class UcSearchServiceTests
    {
        /// <summary>
        /// A subsystem's search provider over a flat list of named items (one source).
        /// </summary>
        private sealed class ListSearchProvider : ISearchProvider
        {
            /// <summary>
            /// The one source this provider owns; SearchAllIn yields results only when the
            /// requested list contains it.
            /// </summary>
            private readonly SearchSource source;
            private readonly string[] items;
            /// <summary>
            /// Keys passed to SetFocus, in call order, so a test can see which provider received a
            /// focus request.
            /// </summary>
            public readonly List<string> Focused = new List<string>();

            public ListSearchProvider(string key, string ufName, params string[] items)
            {
                // Key and ufName come from the caller, and the last argument is ufName behind a
                // fixed label.
                source = new SearchSource(string.Empty, key, ufName, "Поиск: " + ufName);
                this.items = items;
            }

            /// <summary>
            /// A new one-element list on each read, so changing the returned list leaves the
            /// provider's source untouched.
            /// </summary>
            public List<SearchSource> Sources => new List<SearchSource> { source };

            public IEnumerable<SearchResult> SearchAllIn(List<SearchSource> sources, SearchOptions options, string expression)
            {
                // yield break ends the iterator with no results when this provider's source was
                // not asked for.
                if (!sources.Contains(source)) yield break;
                foreach (var item in items.Where(i => Matches(i, options, expression)))
                    yield return new SearchResult(source, item, item, "list://" + item);
            }

            /// <summary>
            /// The passed source is not consulted; the first match in array order is returned, and
            /// choosing the right provider is left to the shell.
            /// </summary>
            public bool SearchFirst(SearchSource searchSource, SearchOptions options, string expression, out SearchResult result)
            {
                result = null;
                var found = items.FirstOrDefault(i => Matches(i, options, expression));
                if (found == null) return false;
                result = new SearchResult(source, found, found, "list://" + found);
                return true;
            }

            public bool SearchNext(SearchResult previous, SearchOptions options, string expression, out SearchResult result)
            {
                result = null;
                // The search resumes after the previous result: IndexOf gives its position (-1 if
                // absent, making start 0), plus one to skip it. For "Отчёт по заявкам" at index 1,
                // start is 2, so only "Справочник улиц" is checked.
                int start = Array.IndexOf(items, previous.Key) + 1;
                var found = items.Skip(start).FirstOrDefault(i => Matches(i, options, expression));
                if (found == null) return false;
                result = new SearchResult(source, found, found, "list://" + found);
                return true;
            }

            public bool SetFocus(SearchResult searchResult)
            {
                Focused.Add(searchResult.Key);
                return true;
            }

            /// <summary>
            /// An ordinal substring test that ignores case unless CaseSensitive is set, which is
            /// why "ОТЧЁТ" matches "Отчёт по заявкам" here.
            /// </summary>
            private static bool Matches(string item, SearchOptions options, string expression) =>
                item.IndexOf(expression, options.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
        }

        [Fact]
        public void SearchFindsAnItemInTheSourceOfTheSubsystemThatRegisteredIt()
        {
            var shellSearch = new SearchInternalService();
            var tasks = new ListSearchProvider("TaskTree", "Дерево задач", "Журнал входящих", "Отчёт по заявкам", "Справочник улиц");
            var favorites = new ListSearchProvider("Favorites", "Избранное", "Отчёт за месяц");
            // Two subsystems with different Guids share one shell service, which puts both
            // providers' sources into the same list.
            ISearchService subsystemA = new SearchService(Guid.NewGuid(), shellSearch);
            ISearchService subsystemB = new SearchService(Guid.NewGuid(), shellSearch);
            subsystemA.Register(tasks);
            subsystemB.Register(favorites);

            var options = new SearchOptions { CaseSensitive = false, Direction = SearchDirectionOption.Down };
            // Single throws unless exactly one source has this key, so this also checks that
            // Favorites was registered once.
            var favoritesSource = shellSearch.Sources.Single(s => s.Key == "Favorites");

            Assert.True(shellSearch.SearchFirst(favoritesSource, options, "отчёт", out var first));
            Assert.Equal("Отчёт за месяц", first.Key);
            Assert.Same(favoritesSource, first.Source);

            // The next match is searched by the provider that owns the previous result's source.
            var taskSource = shellSearch.Sources.Single(s => s.Key == "TaskTree");
            Assert.True(shellSearch.SearchFirst(taskSource, options, "ОТЧЁТ", out var inTasks));
            Assert.Equal("Отчёт по заявкам", inTasks.Key);
            // The tasks provider finds nothing after "Отчёт по заявкам", since "Справочник улиц"
            // does not contain the word, and the favorites match is not offered in its place.
            Assert.False(shellSearch.SearchNext(inTasks, options, "отчёт", out _));

            Assert.True(shellSearch.SetFocus(inTasks));
            Assert.Equal(new[] { "Отчёт по заявкам" }, tasks.Focused);
            // Only the provider whose source holds the result received the focus call.
            Assert.Empty(favorites.Focused);

            // Searching everything goes through every registered provider.
            Assert.Equal(new[] { "Отчёт по заявкам", "Отчёт за месяц" },
                subsystemA.SearchAll(options, "отчёт").Select(r => r.Key).ToArray());
        }

        [Fact]
        public void ASourceNoRegisteredProviderListsFindsNothingAndAnUnregisteredProviderDropsOut()
        {
            var shellSearch = new SearchInternalService();
            var tasks = new ListSearchProvider("TaskTree", "Дерево задач", "Журнал входящих");
            ISearchService subsystem = new SearchService(Guid.NewGuid(), shellSearch);
            subsystem.Register(tasks);
            var options = new SearchOptions();

            // This source has the registered key and name but was built outside any provider; the
            // shell finds no owner for it, so matching key and name alone is not enough.
            var foreign = new SearchSource(string.Empty, "TaskTree", "Дерево задач", "не зарегистрирован");
            Assert.False(shellSearch.SearchFirst(foreign, options, "журнал", out var result));
            Assert.Null(result);

            Assert.True(subsystem.Contains(tasks));
            // Unregistering through the same wrapper removes the provider and its source, so the
            // shell's source list and a search over everything become empty.
            subsystem.UnRegister(tasks);
            Assert.False(subsystem.Contains(tasks));
            Assert.Empty(shellSearch.Sources);
            Assert.Empty(shellSearch.SearchAll(options, "журнал"));
        }
    }
}
