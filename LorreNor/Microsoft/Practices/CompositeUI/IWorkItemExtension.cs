namespace Microsoft.Practices.CompositeUI
{
	/// <summary>
	/// Provides a base for work item extensions.
	/// </summary>
	public interface IWorkItemExtension
	{
		/// <summary>
		/// Saves the owning instance of this extension.
		/// </summary>
		/// <param name="workItem">The work item that is the owning instance.</param>
		void Initialize(WorkItem workItem);
	}
}
