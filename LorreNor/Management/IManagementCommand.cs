using System.Xml.Linq;

namespace LorreNor.Management
{
    /// <summary>
    /// Supports the execution of a single command.
    /// </summary>
	public interface IManagementCommand
    {
        /// <summary>
        /// Returns the command name.
        /// </summary>
	    string CommandName { get; }

        /// <summary>
        /// Tries to execute a command.
        /// </summary>
        bool TryExecuteCommand(XElement context, out XElement outContext);
    }
}
