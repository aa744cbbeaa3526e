namespace Microsoft.Practices.CompositeUI.Commands
{
	/// <summary>
	/// Gets the status of the command. The allowed return values are:
	/// <list type="bullet">
	/// <item><term>Enabled</term><description>Enabled command.</description></item>
	/// <item><term>Disabled</term><description>Disabled command.</description></item>
	/// <item><term>Unavailable</term><description>Unavailable command.</description></item>
	/// </list>
	/// </summary>
	public enum CommandStatus
	{
		/// <summary>
		/// Enabled is 0 and is therefore the default. Disabled and Unavailable are separate states.
		/// </summary>
		Enabled = 0,
		Disabled = 1,
		Unavailable = 2,
	}
}
