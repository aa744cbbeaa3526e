/*
 * Name and type name pair for one level of a structured address.
 */
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    internal class StructuredAddressObject : IStructuredAddressObject
    {
        public string Name { get; set; }
        public string TypeName { get; set; }
    }
}
