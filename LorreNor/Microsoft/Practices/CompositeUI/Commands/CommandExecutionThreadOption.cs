/*
 * Enumerates the four thread choices a command execution can take.
 */
namespace Microsoft.Practices.CompositeUI.Commands
{
	public enum CommandExecutionThreadOption
	{
		CurrentThread = 0,
		UserInterface = 1,
		ThreadPoolTask = 2,
		UserInterfaceTask = 3,
	}
}
