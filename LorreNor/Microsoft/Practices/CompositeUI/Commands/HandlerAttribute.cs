/*
 * Base for command handler attributes. It validates and stores a command name and scope, derives a
 * CommandKey string from them, and sets ThreadOption to CurrentThread, which a subclass
 * constructor may replace. Equality compares CommandName ordinally together with Scope, and the
 * hash uses CommandKey, so equal attributes produce equal hashes.
 */
using System;
using System.Runtime.CompilerServices;

namespace Microsoft.Practices.CompositeUI.Commands
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public abstract class HandlerAttribute : Attribute, IEquatable<HandlerAttribute>
    {
        protected HandlerAttribute(string commandName) : this(commandName, CommandScope.Directed)
        {
        }

        protected HandlerAttribute(string commandName, CommandScope scope)
        {
            // Null and empty names are rejected here, so CommandName and CommandKey are never
            // empty.
            if (string.IsNullOrEmpty(commandName))
            {
                throw new ArgumentException("commandName is null or empty.", "commandName");
            }
            this.CommandName = commandName;
            this.Scope = scope;
            this.CommandKey = scope + "://" + commandName;
            this.ThreadOption = CommandExecutionThreadOption.CurrentThread;
        }

        public CommandExecutionThreadOption ThreadOption { get; set; }

        public ushort MaxConcurrency { get; set; }

        public string CommandKey { get; private set; }

        public string CommandName { get; private set; }

        public string UserFriendlyDescription { get; set; }

        public CommandScope Scope { get; private set; }

        public bool Equals(HandlerAttribute other)
        {
            bool result;
            if (other == null)
            {
                result = false;
            }
            else
            {
                // This compares the same two inputs that CommandKey is built from, which keeps
                // Equals consistent with GetHashCode.
                result = (string.CompareOrdinal(this.CommandName, other.CommandName) == 0 && this.Scope == other.Scope);
            }
            return result;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as HandlerAttribute);
        }

        public static bool operator ==(HandlerAttribute left, HandlerAttribute right)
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

        public static bool operator !=(HandlerAttribute left, HandlerAttribute right)
        {
            bool result;
            if ((object)left == null && (object)right == null)
            {
                // Two nulls count as equal, so != reports false for them.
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
