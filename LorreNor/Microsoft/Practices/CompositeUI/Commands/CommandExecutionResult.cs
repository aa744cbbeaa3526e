using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.Commands
{
	/// <summary>
	/// The result code of the command execution
	/// </summary>
	public enum CommandExecutionResult
	{
		/// <summary>
		/// Success is 0, so every nonzero value means the command did not run successfully.
		/// </summary>
		Success,
		CommandIsNotEnabled,
		NoHandlersFound,
		ExecutionError,
		ConcurrencyRestriction,
	}
}
