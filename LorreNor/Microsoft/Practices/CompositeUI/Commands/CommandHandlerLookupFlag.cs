/*
 * Combinable bit flags, each a distinct power of two, for handler lookup.
 */
using System;

namespace Microsoft.Practices.CompositeUI.Commands
{
	[Flags]
	public enum CommandHandlerLookupFlag
	{
		Directed = 0x01,
		Global = 0x02,
		Local = 0x04,
	}
}
