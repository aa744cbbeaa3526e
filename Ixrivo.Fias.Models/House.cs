/*
 * Defines the house record: an estate object with two optional additional number and type name
 * groups. Conversions run the EstateObject copy for the shared and estate fields first, then the
 * six add_* fields. Building the interface from the model turns every null among these strings
 * into an empty string.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Ixrivo.Fias.Contract;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    public class House : EstateObject
    {
        /// <summary>
        /// This yields "house", which must match the case labels in AddressPart.cs and in the JSON
        /// converter.
        /// </summary>
        public override string object_type => nameof(House).ToLower();

        public string add_number1 { get; set; }

        public string add_type1_name { get; set; }

        public string add_type1_short_name { get; set; }

        public string add_number2 { get; set; }

        public string add_type2_name { get; set; }

        public string add_type2_short_name { get; set; }
    }

    public static class HouseExtension
    {
        /// <summary>
        /// Текущий объект как интерфейс <see cref="IHouse"/>
        /// <para>Используется для heт-копирующих операций сериализации / де-сериализации</para>
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static IHouse GetInterface(this House source)
        {
            return new HouseImplementation(source);
        }


        /// <summary>
        /// Текущий объект копируется только при вызове этого метода
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static House GetImplementation(this IHouse source)
        {
            return new House().CopyFrom(source);
        }

        /// <summary>
        /// The EstateObject copy runs first and fills the address-part fields, number and type
        /// names. The six house-specific fields follow it.
        /// </summary>
        public static House CopyFrom(this House destination, IHouse source)
        {
            ((EstateObject)destination).CopyFrom(source);

            // Values are copied unchanged here, so nulls coming from the interface stay null in
            // the model.
            destination.add_number1 = source.AdditionalNumber1;
            destination.add_number2 = source.AdditionalNumber2;
            destination.add_type1_name = source.AdditionalType1Name;
            destination.add_type2_name = source.AdditionalType2Name;
            destination.add_type1_short_name = source.AdditionalType1ShortName;
            destination.add_type2_short_name = source.AdditionalType2ShortName;

            return destination;
        }
    }

    internal class HouseImplementation : EstateObjectImplementation, IHouse
    {
        public string AdditionalNumber1 { get ; set ; }

        public string AdditionalType1Name { get ; set ; }

        public string AdditionalType1ShortName { get ; set ; }

        public string AdditionalNumber2 { get ; set ; }

        public string AdditionalType2Name { get ; set ; }

        public string AdditionalType2ShortName { get ; set ; }

        public override string ObjectType => nameof(House).ToLower();

        /// <summary>
        /// The base chain EstateObjectImplementation then AddressPartImplementation has already
        /// filled the common fields before this body runs.
        /// </summary>
        public HouseImplementation(House source) : base(source)
        {
            AdditionalNumber1 = source.add_number1 ?? string.Empty;
            AdditionalNumber2 = source.add_number2 ?? string.Empty;
            AdditionalType1Name = source.add_type1_name ?? string.Empty;
            AdditionalType2Name = source.add_type2_name ?? string.Empty;
            AdditionalType1ShortName = source.add_type1_short_name ?? string.Empty;
            AdditionalType2ShortName = source.add_type2_short_name ?? string.Empty;
        }

        public HouseImplementation(IHouse source) : base(source)
        {
            // The interface path keeps nulls, just as the base interface constructors do.
            AdditionalNumber1 = source.AdditionalNumber1;
            AdditionalNumber2 = source.AdditionalNumber2;
            AdditionalType1Name = source.AdditionalType1Name;
            AdditionalType2Name = source.AdditionalType2Name;
            AdditionalType1ShortName = source.AdditionalType1ShortName;
            AdditionalType2ShortName = source.AdditionalType2ShortName;
        }

        public override object Clone()
        {
            // The clone is built through the IHouse constructor, copying all twelve property
            // values.
            return new HouseImplementation(this);
        }
    }


}
