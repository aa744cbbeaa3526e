namespace Microsoft.Practices.CompositeUI
{
	using System;

	/// <summary>
	/// Defines a basic interface for notifying changes.
	/// </summary>
	public interface IChangeNotification
	{
		/// <summary>
		/// Notifies when a change occurs in the component that implements this interface.
		/// </summary>
		event EventHandler Changed;
	}
}
