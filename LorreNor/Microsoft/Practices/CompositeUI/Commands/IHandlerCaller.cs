/*
 * Internal contract with two int-returning calls for starting and finishing handler executions.
 */
namespace Microsoft.Practices.CompositeUI.Commands
{
	internal interface IHandlerCaller
	{
		int StartNextExecution();
		int FinishExecution();
	}
}
