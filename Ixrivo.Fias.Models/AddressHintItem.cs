/*
 * Converts address hints between a snake_case data shape and the IAddressHintItem contract in both
 * directions. HintResult stores hints in the data shape, converting contract items on construction
 * and wrapping them back on reading.
 */
using Ixrivo.Fias.Contract.Spas;

using System.Collections.Generic;
using System.Linq;

namespace Ixrivo.Fias.Models
{
    public class AddressHintItem
    {
        public long object_id { get; set; }
        public string full_name { get; set; }
        public string full_name_html { get; set; }
    }

    public static class AddressHintItemJsonExtension
    {
        public static IAddressHintItem GetInterface(this AddressHintItem source)
        {
            return new AddressHintItemImplementation(source);
        }

        public static AddressHintItem GetImplementation(this IAddressHintItem source)
        {
            return new AddressHintItem
            {
                object_id = source.ObjectId,
                full_name = source.FullName,
                full_name_html = source.FullNameHtml
            };
        }
    }

    class AddressHintItemImplementation : IAddressHintItem
    {
        public long ObjectId { get; set; }
        public string FullName { get; set; }
        public string FullNameHtml { get; set; }

        public AddressHintItemImplementation(AddressHintItem source)
        {
            ObjectId = source.object_id;
            // Null names become empty strings on the contract side; GetImplementation copies
            // values back unchanged.
            FullName = source.full_name ?? string.Empty;
            FullNameHtml = source.full_name_html ?? string.Empty;
        }
    }

    public class HintResult
    {
        public AddressHintItem[] hints { get; set; }

        public HintResult()
        {
            // An empty array lets GetHints yield nothing instead of failing on null.
            hints = new AddressHintItem[0];
        }

        public HintResult(IEnumerable<IAddressHintItem> items)
        {
            // ToArray enumerates the items once, here.
            hints = items.Select(s => s.GetImplementation()).ToArray();
        }

        public IEnumerable<IAddressHintItem> GetHints()
        {
            // Select is deferred, so each enumeration builds fresh wrappers, and edits to them
            // never reach the stored array.
            return hints.Select(s => s.GetInterface());
        }
    }
}
