/*
 * Mutable data holder for a structured address, built by the factory, with one slot per address
 * level from region down to room.
 */
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    internal class StructuredAddress : IStructuredAddress
    {
        public IStructuredAddressObject Region { get; set; }
        public IStructuredAddressObject District { get; set; }
        public IStructuredAddressObject CitySettlement { get; set; }
        public IStructuredAddressObject City { get; set; }
        public IStructuredAddressObject Settlement { get; set; }
        public IStructuredAddressObject PlanningStructure { get; set; }
        public IStructuredAddressObject Street { get; set; }
        /// <summary>
        /// House uses the house type, which adds two extra estate parts; Flat and Room use the
        /// plain estate type.
        /// </summary>
        public IStructuredHouseObject House { get; set; }
        public IStructuredEstateObject Flat { get; set; }
        public IStructuredEstateObject Room { get; set; }
        public string PostalCode { get; set; }
        public string KladrCode { get; set; }
        public AddressLevel ObjectLevel { get; set; }
    }
}
