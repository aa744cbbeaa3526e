/*
 * Contract that registers, unregisters and creates a CommandAdapter keyed by an invoker Type.
 */
namespace Microsoft.Practices.CompositeUI.Commands
{
	using System;

	public interface ICommandAdapterMapService
	{
		void Register(Type invokerType, Type adapterType);
		CommandAdapter CreateAdapter(Type invokerType);
		void UnRegister(Type invokerType);
	}
}
