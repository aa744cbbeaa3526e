/*
 * Number and type name pair for a flat, room or similar estate.
 */
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    internal class StructuredEstateObject : IStructuredEstateObject
    {
        public string Number { get; set; }
        public string TypeName { get; set; }
    }
}
