using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Ixrivo.Fias.Contract;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    /// <summary>
    /// The kind is "stead" from the lowercased class name. There are no fields beyond EstateObject.
    /// </summary>
    public class Stead : EstateObject
    {
        public override string object_type => nameof(Stead).ToLower();
    }

    public static class SteadExtension
    {
        /// <summary>
        /// Текущий объект как интерфейс <see cref="IStead"/>
        /// <para>Используется для heт-копирующих операций сериализации / де-сериализации</para>
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static IStead GetInterface(this Stead source)
        {
            return new SteadImplementation(source);
        }


        /// <summary>
        /// Текущий объект копируется только при вызове этого метода
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static Stead GetImplementation(this IStead source)
        {
            return new Stead().CopyFrom(source);
        }

        /// <summary>
        /// There are no extra fields; the EstateObject copy returns the same destination instance,
        /// so the cast holds.
        /// </summary>
        public static Stead CopyFrom(this Stead destination, IStead source) => (Stead)((EstateObject)destination).CopyFrom(source);
    }

    internal class SteadImplementation : EstateObjectImplementation, IStead
    {
        public override string ObjectType => nameof(Stead).ToLower();

        /// <summary>
        /// Для данного типа адресного объекта наименование типа / property TypeName всегда = «Земельный участок»
        /// </summary>
        public override string TypeName => "Земельный участок";


        /// <summary>
        /// Like TypeName, this is a fixed value that the stored type fields never change.
        /// </summary>
        public override string TypeShortName => "з/у";

        /// <summary>
        /// The base constructor has already set Number, so this assignment repeats it with the same
        /// value.
        /// </summary>
        public SteadImplementation(IStead source) : base(source)
        {
            Number = source.Number;
        }

        public SteadImplementation(Stead source) : base(source)
        {
            // The null-to-empty rule matches the base constructor, so the value is unchanged.
            Number = source.number ?? string.Empty;
        }

        public override object Clone()
        {
            return new SteadImplementation(this);
        }
    }


}
