/*
 * Defines the apartment record, which adds no fields beyond EstateObject. Its model and interface
 * conversions reuse the EstateObject copying, and only the type key "apartment" distinguishes it.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Ixrivo.Fias.Contract;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    public class Apartment : EstateObject
    {
        /// <summary>
        /// nameof(Apartment).ToLower() yields "apartment", the exact string the switches in
        /// AddressPart.cs match.
        /// </summary>
        public override string object_type => nameof(Apartment).ToLower();
    }

    public static class ApartmentExtension
    {
        /// <summary>
        /// Текущий объект как интерфейс <see cref="IApartment"/>
        /// <para>Используется для heт-копирующих операций сериализации / де-сериализации</para>
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static IApartment GetInterface(this Apartment source)
        {
            return new ApartmentImplementation(source);
        }


        /// <summary>
        /// Текущий объект копируется только при вызове этого метода
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static Apartment GetImplementation(this IApartment source)
        {
            return new Apartment().CopyFrom(source);
        }

        /// <summary>
        /// EstateObject's CopyFrom returns the same destination instance it was given, so casting
        /// the result back to Apartment always succeeds.
        /// </summary>
        public static Apartment CopyFrom(this Apartment destination, IApartment source) => (Apartment)((EstateObject)destination).CopyFrom(source);
    }

    internal class ApartmentImplementation : EstateObjectImplementation, IApartment
    {
        /// <summary>
        /// This must equal the model's object_type, because GetImplementation in AddressPart.cs
        /// switches on this value.
        /// </summary>
        public override string ObjectType => nameof(Apartment).ToLower();

        public ApartmentImplementation(Apartment source) : base(source) {}

        public ApartmentImplementation(IApartment source) : base(source) { }

        public override object Clone()
        {
            return new ApartmentImplementation(this);
        }
    }


}
