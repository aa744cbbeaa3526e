/*
 * Public contract for a command element: its key, name, definition, broker, and alive and bound
 * flags. The internal set holds elements in a read-only collection with a version, a count, and
 * expired and disposed state.
 */
using System;
using System.Collections.ObjectModel;

namespace LorreNor.GenericPlatform
{
    /// <summary>Элемент команды.</summary>
    public interface IGenericCommandElement
    {
        /// <summary>Ключ команды.</summary>
        GenericCommandKey Key { get; }

        /// <summary>Имя элемента.</summary>
        String Name { get; }

        /// <summary>Определение команды.</summary>
        GenericCommandDefinition CommandDefinition { get; }

        /// <summary>Брокер команд.</summary>
        GenericCommandBroker Broker { get; }

        /// <summary>Элемент действителен.</summary>
        Boolean IsAlive { get; }

        /// <summary>Элемент привязан.</summary>
        Boolean IsBinded { get; }
    }

    /// <summary>Набор элементов команды.</summary>
    internal interface IGenericCommandElements<TElement> where TElement : GenericCommandElement
    {
        ReadOnlyCollection<TElement> Values { get; }
        /// <summary>
        /// Version is an Int32 exposed next to Values.
        /// </summary>
        Int32 Version { get; }
        Int32 Count { get; }
        /// <summary>
        /// MarkExpired sets state that IsExpired reports. IsExpired and IsDisposed are methods, not
        /// properties.
        /// </summary>
        void MarkExpired();
        Boolean IsExpired();
        Boolean IsDisposed();
    }
}
