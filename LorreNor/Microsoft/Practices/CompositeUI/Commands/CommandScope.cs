/*
 * Scope values reuse the lookup flag numbers, so each casts directly to that flag.
 */
namespace Microsoft.Practices.CompositeUI.Commands
{
	public enum CommandScope
	{
		Directed = (int)CommandHandlerLookupFlag.Directed,
		Global = (int)CommandHandlerLookupFlag.Global,
		Local = (int)CommandHandlerLookupFlag.Local,
	}
}
