/*
 * Base for controllers tied to one command definition that get notified when its command instances
 * change. Construction registers the controller with the definition and Dispose unregisters it;
 * the broker calls CommandInstancesChangedInternal, which forwards to the overridable hook. The
 * generic form ensures its definition through the current broker and exposes it typed.
 */
namespace LorreNor.GenericPlatform
{
	using System;

	public abstract class GenericCommandController : IDisposable
	{
		internal GenericCommandController(GenericCommandDefinition commandDefinition, GenericCommandAsyncMode asyncMode)
		{
			CommandDefinition = commandDefinition ?? throw new ArgumentNullException(nameof(commandDefinition));
			AsyncMode = asyncMode ?? throw new ArgumentNullException(nameof(asyncMode));
			// Registration happens here, before any derived constructor body runs.
			CommandDefinition.RegisterCommandController(this);
		}

		public GenericCommandDefinition CommandDefinition { get; }

		public GenericCommandAsyncMode AsyncMode { get; }

		/// <summary>
		/// Does nothing by default; override to react to changes.
		/// </summary>
		protected virtual void CommandInstancesChanged(GenericCommandBroker commandBroker, GenericCommandChangedEventArgs eventArgs)
		{ }

		internal void CommandInstancesChangedInternal(GenericCommandBroker commandBroker, GenericCommandChangedEventArgs eventArgs)
		{
			CommandInstancesChanged(commandBroker, eventArgs);
		}

		public void Dispose()
		{
			CommandDefinition.UnregisterController(this);
		}
	}

	/// <summary>
	/// Uses GenericCommandBroker.Current, so a broker meant to replace the default must be
	/// registered before the first such controller is built.
	/// </summary>
	public abstract class GenericCommandController<TCommandDefinition> : GenericCommandController
		where TCommandDefinition : GenericCommandDefinition, new()
	{
		protected GenericCommandController(GenericCommandAsyncMode asyncMode)
			: base(GenericCommandBroker.Current.EnsureCommand<TCommandDefinition>(), asyncMode)
		{
			// The hiding property holds the same definition instance as the base one, cast to its
			// concrete type.
			CommandDefinition = (TCommandDefinition)base.CommandDefinition;
		}

		public new TCommandDefinition CommandDefinition { get; }
	}
}
