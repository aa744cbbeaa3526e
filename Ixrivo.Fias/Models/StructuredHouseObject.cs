/*
 * House number and type, plus two additional estate parts, each with its own number and type.
 */
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    internal class StructuredHouseObject : StructuredEstateObject, IStructuredHouseObject
    {
        public IStructuredEstateObject Additional1 { get; set; }
        public IStructuredEstateObject Additional2 { get; set; }
    }
}
