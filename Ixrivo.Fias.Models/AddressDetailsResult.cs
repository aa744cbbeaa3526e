/*
 * Wraps a single AddressDetails under the address_details field and converts it to and from
 * IAddressDetails through the extension methods.
 */
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    public class AddressDetailsResult
    {
        public AddressDetails address_details { get; set; }

        public AddressDetailsResult()
        {
        }

        public AddressDetailsResult(IAddressDetails source)
        {
            address_details = source.GetImplementation();
        }

        public IAddressDetails GetInterface()
        {
            // Throws NullReferenceException while address_details is null, as it is after the
            // parameterless constructor.
            return address_details.GetInterface();
        }
    }
}
