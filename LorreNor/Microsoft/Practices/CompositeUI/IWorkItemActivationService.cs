namespace Microsoft.Practices.CompositeUI
{
	/// <summary>
	/// Service for activating and deactivating a work item (<see cref="WorkItem"/>)
	/// </summary>
	public interface IWorkItemActivationService
	{
		/// <summary>
		/// Changes the status of the given work item service.
		/// </summary>
		/// <param name="item">The work item.</param>
		void ChangeStatus(WorkItem item);
	}

	/// <summary>
	/// Defines the work item status as returned by <see cref="WorkItem.State"/>
	/// </summary>
	public enum WorkItemStatus
	{
		/// <summary>
		/// Inactive is 0 and is therefore the default status.
		/// </summary>
		Inactive,
		Active,
		Terminated
	}
}
