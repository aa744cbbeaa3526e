/*
 * Converts address details between a wire class of twelve snake_case strings and
 * AddressDetailsImplementation, the IAddressDetails handed to callers. GetInterface wraps a wire
 * object in a new implementation, and GetImplementation builds a new wire object from any
 * IAddressDetails. Each step copies every value, and strings are immutable, so setting a property
 * on one side never changes the other. The implementation also has a copy constructor from
 * IAddressDetails, which Clone uses to produce an independent copy.
 */
using Ixrivo.Fias.Contract.Spas;
using System;

namespace Ixrivo.Fias.Models
{
    /// <summary>
    /// Wire form of address details: twelve strings named as the JSON fields.
    /// </summary>
    public class AddressDetails
    {
        public string postal_code { get; set; }

        public string ifns_fl { get; set; }

        public string ifns_ul { get; set; }

        public string ifns_tfl { get; set; }

        public string ifns_tul { get; set; }

        public string okato { get; set; }

        public string oktmo { get; set; }

        public string kladr_code { get; set; }

        public string cadastral_number { get; set; }

        public string apart_building { get; set; }

        public string remove_cadastr { get; set; }

        public string oktmo_budget { get; set; }
    }

    public static class AddressDetailsJsonExtension
    {
        /// <summary>
        /// Called on a null reference, this passes null to the constructor, which throws
        /// NullReferenceException when it reads the first field.
        /// </summary>
        public static IAddressDetails GetInterface(this AddressDetails source)
        {
            return new AddressDetailsImplementation(source);
        }

        /// <summary>
        /// Reads each interface property into a fresh object, so a null source throws on the first
        /// read; null property values carry over as null.
        /// </summary>
        public static AddressDetails GetImplementation(this IAddressDetails source)
        {
            return new AddressDetails
            {
                postal_code = source.PostalCode,
                ifns_fl = source.IfnsFl,
                ifns_ul = source.IfnsUl,
                ifns_tfl = source.IfnsTFl,
                ifns_tul = source.IfnsTUl,
                okato = source.Okato,
                oktmo = source.Oktmo,
                kladr_code = source.KladrCode,
                cadastral_number = source.CadastralNumber,
                apart_building = source.ApartBuilding,
                remove_cadastr = source.RemoveCadastr,
                oktmo_budget = source.OktmoBudget,
            };
        }
    }

    /// <summary>
    /// Mutable and internal, so outside code sees it only as IAddressDetails; ICloneable lets
    /// AddressItemImplementation deep-copy the details it holds.
    /// </summary>
    internal class AddressDetailsImplementation : IAddressDetails, ICloneable
    {
        public string PostalCode { get; set; }
        public string IfnsUl { get; set; }
        public string IfnsFl { get; set; }
        public string IfnsTUl { get; set; }
        public string IfnsTFl { get; set; }
        public string Okato { get; set; }
        public string Oktmo { get; set; }
        public string KladrCode { get; set; }
        public string CadastralNumber { get; set; }
        public string ApartBuilding { get; set; }
        public string RemoveCadastr { get; set; }
        public string OktmoBudget { get; set; }

        /// <summary>
        /// The assignment order differs from the declaration order, but each property is set
        /// exactly once from its matching field, so the order has no effect.
        /// </summary>
        public AddressDetailsImplementation(AddressDetails source)
        {
            PostalCode = source.postal_code;
            IfnsUl = source.ifns_ul;
            IfnsFl = source.ifns_fl;
            IfnsTFl = source.ifns_tfl;
            IfnsTUl = source.ifns_tul;
            Okato = source.okato;
            Oktmo = source.oktmo;
            KladrCode = source.kladr_code;
            CadastralNumber = source.cadastral_number;
            ApartBuilding = source.apart_building;
            RemoveCadastr = source.remove_cadastr;
            OktmoBudget = source.oktmo_budget;
        }

        /// <summary>
        /// Copy constructor that works for any IAddressDetails source, not just this class; Clone
        /// relies on it.
        /// </summary>
        public AddressDetailsImplementation(IAddressDetails source)
        {
            PostalCode = source.PostalCode;
            IfnsUl = source.IfnsUl;
            IfnsFl = source.IfnsFl;
            IfnsTFl = source.IfnsTFl;
            IfnsTUl = source.IfnsTUl;
            Okato = source.Okato;
            Oktmo = source.Oktmo;
            KladrCode = source.KladrCode;
            CadastralNumber = source.CadastralNumber;
            ApartBuilding = source.ApartBuilding;
            RemoveCadastr = source.RemoveCadastr;
            OktmoBudget = source.OktmoBudget;
        }

        /// <summary>
        /// Returns a new instance holding the same twelve strings; later sets on either instance
        /// stay separate.
        /// </summary>
        public object Clone()
        {
            return new AddressDetailsImplementation(this);
        }
    }
}
