/*
 * Pairs a command definition with a command key and gives the pair value equality, so it can serve
 * as a grouping key.
 */
using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Группирующий тип кллюч для ассоциирования определений команд и экземпляров комадны 
    /// </summary>
    public sealed class GenericCommandInfo :
        IEquatable<GenericCommandInfo>
    {
        internal GenericCommandInfo(GenericCommandDefinition commandDefinition, GenericCommandKey genericCommandKey)
        {
            CommandDefinition = commandDefinition;
            GenericCommandKey = genericCommandKey;
        }

        public static bool operator ==(GenericCommandInfo left, GenericCommandInfo right)
        {
            // Uses the static object.Equals, which handles null on either side before calling the
            // overridden Equals.
            return Equals(left, right);
        }

        public static bool operator !=(GenericCommandInfo left, GenericCommandInfo right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Определения команды
        /// </summary>
        public GenericCommandDefinition CommandDefinition { get; }

        internal GenericCommandKey GenericCommandKey { get; }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            var gci = obj as GenericCommandInfo;
            return gci != null && Equals(gci);
        }

        public override int GetHashCode()
        {
            // Hashes the key alone; equal infos have equal keys, so they always hash alike.
            return GenericCommandKey.GetHashCode();
        }

        public override string ToString()
        {
            return "Command: [" + CommandDefinition.GetType() + "]  Index: [" + GenericCommandKey.Index + "]";
        }

        public bool Equals(GenericCommandInfo other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Both the definition and the key must match; an info with the same key but another
            // definition is different.
            return Equals(CommandDefinition, other.CommandDefinition) &&
                   Equals(GenericCommandKey, other.GenericCommandKey);
        }
    }
}
