using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Ixrivo.Fias.Contract;
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    /// <summary>
    /// The kind is "room" from the lowercased class name. There are no fields beyond EstateObject.
    /// </summary>
    public class Room : EstateObject
    {
        public override string object_type => nameof(Room).ToLower();
    }

    public static class RoomExtension
    {
        /// <summary>
        /// Текущий объект как интерфейс <see cref="IRoom"/>
        /// <para>Используется для heт-копирующих операций сериализации / де-сериализации</para>
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static IRoom GetInterface(this Room source)
        {
            return new RoomImplementation(source);
        }


        /// <summary>
        /// Текущий объект копируется только при вызове этого метода
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public static Room GetImplementation(this IRoom source)
        {
            return new Room().CopyFrom(source);
        }

        /// <summary>
        /// There are no extra fields; the EstateObject copy returns the same destination instance,
        /// so the cast holds.
        /// </summary>
        public static Room CopyFrom(this Room destination, IRoom source) => (Room)((EstateObject)destination).CopyFrom(source);
    }

    internal class RoomImplementation : EstateObjectImplementation, IRoom
    {
        /// <summary>
        /// This must match Room.object_type, or GetImplementation on the view will not find the
        /// right branch.
        /// </summary>
        public override string ObjectType => nameof(Room).ToLower();

        public RoomImplementation(Room source) : base(source) { }

        public RoomImplementation(IRoom source) : base(source) { }

        public override object Clone()
        {
            return new RoomImplementation(this);
        }
    }

}
