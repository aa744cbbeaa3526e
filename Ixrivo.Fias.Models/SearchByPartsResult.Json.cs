/*
 * Converts a search-by-parts result between its JSON-shaped class with snake_case properties and
 * the ISearchByPartsResult contract, in both directions. GetInterface wraps the class in an
 * implementation that copies the values once in its constructor, and GetImplementation builds a
 * fresh class from any interface instance. Nested address items go through their own conversions
 * in the same way.
 */
using Ixrivo.Fias.Contract.Spas;
using System.Xml.Serialization;

namespace Ixrivo.Fias.Models
{
    public class SearchByPartsResult
    {
        public string error { get; set; }

        public string description { get; set; }

        public Ixrivo.Fias.Models.AddressItem address_item { get; set; }

        public Ixrivo.Fias.Models.AddressItem last_found_item { get; set; }
    }

    public static class SearchByPartsResultJsonExtension
    {
        public static ISearchByPartsResult GetInterface(this SearchByPartsResult source)
            => new SearchByPartsResultImplementation(source);

        /// <summary>
        /// Null nested items stay null here, but a null error or description that went through
        /// GetInterface comes back as an empty string.
        /// </summary>
        public static SearchByPartsResult GetImplementation(this ISearchByPartsResult source)
            => new SearchByPartsResult
            {
                error = source.Error,
                description = source.Description,
                address_item = source.AddressItem?.GetImplementation(),
                last_found_item = source.LastFoundItem?.GetImplementation()
            };
    }

    class SearchByPartsResultImplementation : ISearchByPartsResult
    {
        public string Error { get; set; }

        public string Description { get; set; }

        public IAddressItem AddressItem { get; set; }

        public IAddressItem LastFoundItem { get; set; }

        public SearchByPartsResultImplementation(Ixrivo.Fias.Models.SearchByPartsResult source)
        {
            // Null text becomes empty, so Error and Description are not null right after
            // construction, while missing address items stay null.
            Error = source.error ?? string.Empty;
            Description = source.description ?? string.Empty;
            AddressItem = source.address_item?.GetInterface();
            LastFoundItem = source.last_found_item?.GetInterface();
        }
    }
}
