using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace LorreNor.Management
{
    /// <summary>
    /// Provides functionality for managing a program (processes commands).
    /// </summary>
    /// <remarks>Represent a program as an object of XElement type.</remarks>
	public interface IManagementService
    {
        /// <summary>
        /// Supported context types.
        /// </summary>
        IList<Type> SupportedContextTypes { get; }

        /// <summary>
        /// Current context.
        /// </summary>
        XElement Context { get; }

        /// <summary>
        /// Tries to execute a command in the current context.
        /// </summary>
        /// <param name="commandName">A command name.</param>
        /// <param name="context">A current context.</param>
        /// <param name="outContext">A context after command execution.</param>
        /// <returns>Result of a command execution.</returns>
        bool TryExecuteCommand(string commandName, XElement context, out XElement outContext);

        /// <summary>
        /// Checks whether the command exists.
        /// </summary>
        /// <param name="commandName">A command name.</param>
        /// <returns>Search result.</returns>
        bool ContainsCommand(string commandName);

        /// <summary>
        /// Tries to register a command.
        /// </summary>
        /// <param name="command">A command.</param>
        /// <returns>Registration result.</returns>
        bool TryRegisterCommand(IManagementCommand command);

        /// <summary>
        /// Registers a command.
        /// </summary>
        /// <param name="command">A command.</param>
        void RegisterCommand(IManagementCommand command);

        /// <summary>
        /// UnRegisters a command.
        /// </summary>
        /// <param name="command">A command.</param>
        void UnRegisterCommand(IManagementCommand command);

        /// <summary>
        /// Tries to parse a context from an XML representation
        /// </summary>
        /// <param name="context">An XML representation.</param>
        /// <param name="items">A generalized context.</param>
        /// <param name="error">Parsing exception.</param>
        /// <returns>Parsing result.</returns>
        bool TryParseContext(XElement context, List<KeyValuePair<string, object>> items, out Exception error);

        /// <summary>
        /// Tries to create an XML representation of the context.
        /// </summary>
        /// <param name="items">A generalized context.</param>
        /// <param name="context">An XML representation.</param>
        /// <param name="error">Creation exception.</param>
        /// <returns>Creation result.</returns>
        bool TryMadeContext(List<KeyValuePair<string, object>> items, XElement context, out Exception error);
    }





}
