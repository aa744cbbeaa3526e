using System.Text.Json;
using System.Text.Json.Serialization;
using Ixrivo.Fias.Contract;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    /// <summary>
    /// The kind is written out as "car_place" because the lowercased class name would not match it.
    /// </summary>
    public class CarPlace : EstateObject
    {
        public override string object_type => "car_place";
    }

    public static class CarPlaceExtension
    {
        /// <summary>
        /// Текущий объект как интерфейс <see cref="ICarPlace"/>
        /// <para>Используется для heт-копирующих операций сериализации / де-сериализации</para>
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static ICarPlace GetInterface(this CarPlace source)
        {
            return new CarPlaceImplementation(source);
        }


        /// <summary>
        /// Текущий объект копируется только при вызове этого метода
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static CarPlace GetImplementation(this ICarPlace source)
        {
            return new CarPlace().CopyFrom(source);
        }

        /// <summary>
        /// There are no extra fields; the EstateObject copy returns the same destination instance,
        /// so the cast holds.
        /// </summary>
        public static CarPlace CopyFrom(this CarPlace destination, ICarPlace source) => (CarPlace)((EstateObject)destination).CopyFrom(source);
    }

    internal class CarPlaceImplementation : EstateObjectImplementation, ICarPlace
    {
        public override string ObjectType => "car_place";

        /// <summary>
        /// Для данного типа адресного объекта наименование типа / property TypeName всегда = «Машино-место»
        /// </summary>
        public override string TypeName => "Машино-место";


        /// <summary>
        /// Like TypeName, this is fixed and hides any stored value. Values set through the base are
        /// ignored by the override.
        /// </summary>
        public override string TypeShortName => "м/м";

        /// <summary>
        /// The base constructor assigns TypeName and TypeShortName, but those setters do not reach
        /// these overrides; reads still return the constants.
        /// </summary>
        public CarPlaceImplementation(ICarPlace source) : base(source) {}

        public CarPlaceImplementation(CarPlace source) : base(source){ }

        public override object Clone()
        {
            return new CarPlaceImplementation(this);
        }
    }




}
