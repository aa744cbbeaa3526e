/*
 * Attribute placed on classes, possibly several times, to declare commands by name, with an
 * optional description and a default handler lookup filter.
 */
using System;
using Microsoft.Practices.CompositeUI.Properties;

namespace Microsoft.Practices.CompositeUI.Commands
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RegisterCommandAttribute : Attribute
    {
        /// <summary>
        /// Null, empty or whitespace names throw ArgumentException. This overload leaves
        /// DefaultCommandHandlersFilter at the enum's default value.
        /// </summary>
        public RegisterCommandAttribute(string name)
        {
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Command name is white space or null value", "name");

            Name = name;
        }

        public RegisterCommandAttribute(string name, CommandHandlerLookupFlag handlersFilter)
        {
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Command name is white space or null value", "name");

            Name = name;
            DefaultCommandHandlersFilter = handlersFilter;
        }

        public string Name { get; private set; }

        /// <summary>
        /// Set only through a named attribute argument, since neither constructor takes it.
        /// </summary>
        public string Description { get; set; }

        public CommandHandlerLookupFlag DefaultCommandHandlersFilter { get; private set; }
    }
}
