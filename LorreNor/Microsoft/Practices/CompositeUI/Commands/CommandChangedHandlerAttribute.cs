/*
 * Marks a method as a handler for changes to a named command, with the same name-and-scope
 * identity as its base attribute but running on the user interface thread by default. Two
 * instances are equal when their command names match ordinally and their scopes are equal. The
 * hash comes from the base's CommandKey, which is built from those same two values, so equal
 * instances hash alike.
 */
using System;
using System.Runtime.CompilerServices;

namespace Microsoft.Practices.CompositeUI.Commands
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandChangedHandlerAttribute : HandlerAttribute, IEquatable<CommandChangedHandlerAttribute>
    {
        public CommandChangedHandlerAttribute(string commandName) : this(commandName, CommandScope.Directed)
        {
        }

        public CommandChangedHandlerAttribute(string commandName, CommandScope scope) : base(commandName, scope)
        {
            // Replaces the CurrentThread default set by the base constructor; callers can still
            // assign ThreadOption afterwards.
            this.ThreadOption = CommandExecutionThreadOption.UserInterface;
        }

        public bool Equals(CommandChangedHandlerAttribute other)
        {
            bool result;
            // This comparison goes through the overloaded == operator. It does not recurse
            // endlessly, because a null/null pair returns true before Equals is called.
            if (other == null)
            {
                result = false;
            }
            else
            {
                result = (string.CompareOrdinal(this.CommandName, other.CommandName) == 0 && this.Scope == other.Scope);
            }
            return result;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as CommandChangedHandlerAttribute);
        }

        public static bool operator ==(CommandChangedHandlerAttribute left, CommandChangedHandlerAttribute right)
        {
            bool result;
            if ((object)left == null && (object)right == null)
            {
                result = true;
            }
            else
            {
                result = ((object)left != null && left.Equals(right));
            }
            return result;
        }

        public static bool operator !=(CommandChangedHandlerAttribute left, CommandChangedHandlerAttribute right)
        {
            bool result;
            if ((object)left == null && (object)right == null)
            {
                result = false;
            }
            else
            {
                result = ((object)left == null || !left.Equals(right));
            }
            return result;
        }

        public override int GetHashCode()
        {
            return this.CommandKey.GetHashCode();
        }
    }
}
