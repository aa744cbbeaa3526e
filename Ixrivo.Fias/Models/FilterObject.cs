/*
 * Plain mutable holder for filter criteria; reference and nullable properties start null, while
 * AddressViewType starts at its enum default.
 */
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    internal class FilterObject : IFilterObject
    {
        public string Path { get; set; }

        public AddressLevel? AddressLevel { get; set; }

        public AddressLevel[] AddressLevels { get; set; }

        public string NamePart { get; set; }

        public AddressType AddressViewType { get; set; }

        public bool? IncludeDescendants { get; set; }
    }
}
