/*
 * Holds the shared base for numbered estate records (stead, house, apartment, room, car place),
 * which add a number and a type name pair to the address part. Conversion copies the shared
 * address-part fields first, then these three. The base key "estate_object" is not listed in the
 * AddressPart switches. Those switches therefore cannot convert an object whose runtime type is
 * exactly EstateObject, only its subclasses.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Ixrivo.Fias.Contract;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    public class EstateObject : AddressPart
    {
        public override string object_type => "estate_object";

        public string number { get; set; }

        public string type_name { get; set; }

        public string type_short_name { get; set; }
    }

    public static class EstateObjectExtension
    {
        /// <summary>
        /// Текущий объект как интерфейс <see cref="IEstateObject"/>
        /// <para>Используется для heт-копирующих операций сериализации / де-сериализации</para>
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static IEstateObject GetInterface(this EstateObject source)
        {
            return new EstateObjectImplementation(source);
        }


        /// <summary>
        /// Текущий объект копируется только при вызове этого метода
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static EstateObject GetImplementation(this IEstateObject source)
        {
            return new EstateObject().CopyFrom(source);
        }

        public static EstateObject CopyFrom(this EstateObject destination, IEstateObject source)
        {
            // The cast selects AddressPart's CopyFrom, avoiding a recursive call into this
            // overload.
            destination.CopyFrom((IAddressPart)source);

            destination.number = source.Number;
            destination.type_name = source.TypeName;
            destination.type_short_name = source.TypeShortName;
            return destination;
        }
    }

    internal class EstateObjectImplementation : AddressPartImplementation, IEstateObject
    {
        public string Number { get ; set ; }

        /// <summary>
        /// These are virtual so that Stead and CarPlace can return fixed type names. They override
        /// only the getter, so the values stored by the constructors below are ignored on reads.
        /// </summary>
        public virtual string TypeName { get ; set ; }

        public virtual string TypeShortName { get ; set ; }

        public override string ObjectType => "estate_object";

        /// <summary>
        /// The interface constructor copies values unchanged, including nulls. The model
        /// constructor below replaces nulls with empty strings.
        /// </summary>
        public EstateObjectImplementation(IEstateObject source) : base(source)
        {
            Number = source.Number;
            TypeName = source.TypeName;
            TypeShortName = source.TypeShortName;
        }

        public EstateObjectImplementation(EstateObject source) : base(source)
        {
            Number = source.number ?? string.Empty;
            TypeName = source.type_name ?? string.Empty;
            TypeShortName = source.type_short_name ?? string.Empty;
        }

        public override object Clone()
        {
            // Subclasses override this, so a clone keeps their concrete type.
            return new EstateObjectImplementation(this);
        }
    }


}
