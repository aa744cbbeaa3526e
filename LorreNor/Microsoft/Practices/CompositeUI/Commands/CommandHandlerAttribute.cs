/*
 * Marks a method as the handler that runs for a named command, identified by command name and
 * scope, and keeps the base attribute's CurrentThread default for ThreadOption. Equality requires
 * an ordinal name match and an equal scope. The hash uses the base's CommandKey, built from the
 * same two values, so equal instances hash alike.
 */
using System;
using System.Runtime.CompilerServices;

namespace Microsoft.Practices.CompositeUI.Commands
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandHandlerAttribute : HandlerAttribute, IEquatable<CommandHandlerAttribute>
    {
        /// <summary>
        /// A registration that gives only a name defaults to CommandScope.Directed.
        /// </summary>
        public CommandHandlerAttribute(string commandName) : this(commandName, CommandScope.Directed)
        {
        }

        public CommandHandlerAttribute(string commandName, CommandScope scope) : base(commandName, scope)
        {
        }

        public bool Equals(CommandHandlerAttribute other)
        {
            bool result;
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
            return this.Equals(obj as CommandHandlerAttribute);
        }

        public static bool operator ==(CommandHandlerAttribute left, CommandHandlerAttribute right)
        {
            bool result;
            if ((object)left == null && (object)right == null)
            {
                result = true;
            }
            else
            {
                // When left is set, Equals handles a null right by returning false, so only a null
                // left needs its own case.
                result = ((object)left != null && left.Equals(right));
            }
            return result;
        }

        public static bool operator !=(CommandHandlerAttribute left, CommandHandlerAttribute right)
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
