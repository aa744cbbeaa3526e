/*
 * Defines the region record, which extends the named address object with an integer region code.
 * Conversions reuse the AddressObject copy for the shared and naming fields, then copy the code.
 * Region derives from AddressObject, so the JSON converter also fills its name and type fields.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Ixrivo.Fias.Contract;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    public class Region : AddressObject
    {
        /// <summary>
        /// This yields "region", the key for this type in every switch in AddressPart.cs.
        /// </summary>
        public override string object_type => nameof(Region).ToLower();

        /// <summary>
        /// The code defaults to 0. The JSON converter sets it only when "region_code" is present
        /// and the record is a Region.
        /// </summary>
        public int region_code { get; set; }
    }

    public static class RegionExtension
    {
        /// <summary>
        /// Текущий объект как интерфейс <see cref="IRegion"/>
        /// <para>Используется для heт-копирующих операций сериализации / де-сериализации</para>
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static IRegion GetInterface(this Region source)
        {
            return new RegionImplementation(source);
        }


        /// <summary>
        /// Текущий объект копируется только при вызове этого метода
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static Region GetImplementation(this IRegion source)
        {
            return new Region().CopyFrom(source);
        }

        public static Region CopyFrom(this Region destination, IRegion source)
        {
            ((AddressObject)destination).CopyFrom(source);
            
            // The code is an int, so no null handling is needed in either direction.
            destination.region_code = source.RegionCode;
            return destination;
        }
    }

    internal class RegionImplementation : AddressObjectImplementation, IRegion
    {
        public override string ObjectType => nameof(Region).ToLower();

        public int RegionCode { get ; set ; }

        /// <summary>
        /// The base constructor copies the address-part and naming fields. This body adds only the
        /// code.
        /// </summary>
        public RegionImplementation(IRegion source) : base(source)
        {
            RegionCode = source.RegionCode;
        }

        public RegionImplementation(Region source) : base(source)
        {
            RegionCode = source.region_code;
        }

        public override object Clone()
        {
            return new RegionImplementation(this);
        }
    }


}
