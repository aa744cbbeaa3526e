/*
 * Holds wire address items under the addresses field, converting IAddressItem sequences in eagerly
 * and handing them back out as a lazily built sequence.
 */
using Ixrivo.Fias.Contract.Spas;
using System.Collections.Generic;
using System.Linq;

namespace Ixrivo.Fias.Models
{
    public class AddressesResult
    {
        public AddressItem[] addresses { get; set; }

        public AddressesResult()
        {
            addresses = new AddressItem[] { };
        }

        public AddressesResult(IEnumerable<IAddressItem> items)
        {
            addresses = items.Select(s => s.GetImplementation()).ToArray();
        }

        public IEnumerable<IAddressItem> GetAddresses()
        {
            // Select is deferred, so each enumeration builds new IAddressItem objects from the
            // array's current elements.
            return addresses.Select(s => s.GetInterface());
        }
    }
}
