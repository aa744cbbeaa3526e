/*
 * Gives the named address object a mutable model and an interface view, and converts between the
 * two. GetInterface builds an AddressObjectImplementation from the model, turning null strings
 * into empty ones. GetImplementation and CopyFrom go the other way: the shared address-part fields
 * are copied first, then the four fields specific to this type. Both directions carry the
 * object_type key "address_object", which the type switches in AddressPart.cs use to pick this
 * class.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Ixrivo.Fias.Contract;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    public class AddressObject : AddressPart
    {
        public string name { get; set; }

        public string type_name { get; set; }

        public string type_short_name { get; set; }

        /// <summary>
        /// The JSON converter sets this to 0 when the input has no "type_form_code" property,
        /// because unlike the string fields it is assigned unconditionally.
        /// </summary>
        public int type_form_code { get; set; }

        /// <summary>
        /// This is the value the object_type switches in AddressPart.cs match on, so it must stay
        /// equal to ObjectType on the implementation class below.
        /// </summary>
        public override string object_type => "address_object";
    }

    public static class AddressObjectExtension
    {
        /// <summary>
        /// Текущий объект как интерфейс <see cref="IAddressObject"/>
        /// <para>Используется для heт-копирующих операций сериализации / де-сериализации</para>
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static IAddressObject GetInterface(this AddressObject source)
        {
            // The wrapper constructor reads every property once into its own auto-properties, so
            // later changes to source do not show through the returned interface.
            return new AddressObjectImplementation(source);
        }


        /// <summary>
        /// Текущий объект копируется только при вызове этого метода
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static AddressObject GetImplementation(this IAddressObject source)
        {
            return new AddressObject().CopyFrom(source);
        }

        public static AddressObject CopyFrom(this AddressObject destination, IAddressObject source)
        {
            // The cast makes overload resolution pick AddressPart's CopyFrom(IAddressPart).
            // Without it, this same method would be chosen again and would recurse endlessly.
            destination.CopyFrom((IAddressPart)source);

            destination.name = source.Name;
            destination.type_name = source.TypeName;
            destination.type_short_name = source.TypeShortName;
            destination.type_form_code = source.TypeFormCode;

            return destination;
        }
    }

    internal class AddressObjectImplementation : AddressPartImplementation, IAddressObject
    {
        /// <summary>
        /// These JSON names are the snake_case names of the model properties, so both shapes
        /// serialize to the same keys.
        /// </summary>
        [JsonPropertyName("name")]
        public string Name { get ; set ; }

        [JsonPropertyName("type_name")]
        public string TypeName { get; set; }

        [JsonPropertyName("type_short_name")]
        public string TypeShortName { get ; set ; }

        [JsonPropertyName("type_form_code")]
        public int TypeFormCode { get ; set ; }

        [JsonPropertyName("object_type")]
        public override string ObjectType => "address_object";

        public AddressObjectImplementation(IAddressObject source) : base(source)
        {
            Name = source.Name;
            TypeName = source.TypeName;
            TypeShortName = source.TypeShortName;
            TypeFormCode = source.TypeFormCode;
        }

        public AddressObjectImplementation(AddressObject source) : base(source)
        {
            // Nulls become empty strings here, while the IAddressObject constructor above copies
            // values unchanged, null included.
            this.Name = source.name ?? string.Empty;
            this.TypeName = source.type_name ?? string.Empty;
            this.TypeShortName = source.type_short_name ?? string.Empty;
            this.TypeFormCode = source.type_form_code;
        }

        public override object Clone()
        {
            // Cloning goes through the IAddressObject constructor, so the clone is a new object
            // with the same property values.
            return new AddressObjectImplementation(this);
        }
    }
}
