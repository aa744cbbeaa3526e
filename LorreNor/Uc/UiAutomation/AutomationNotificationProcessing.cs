namespace LorreNor.Uc.UiAutomation
{
	/// <summary>
	/// Determines how a client listener should receive notifications from the automation element.
	/// </summary>
	internal enum AutomationNotificationProcessing
	{
		/// <summary>
		/// The client should accept all notifications. Queue all dispatched notifications in order.
		/// </summary>
		ImportantAll = 0,

		/// <summary>
		/// The client should accept most recent notification from each distinct notification source. Overwrite previous pending notifications from the same source.
		/// </summary>
		ImportantMostRecent = 1,

		/// <summary>
		/// The client should accept all notifications. The ordering of dispatched notifications from the same notification source is unspecified and the client may perform additional processing on the notification to enforce message order.
		/// </summary>
		All = 2,

		/// <summary>
		/// The client should accept most recent notification from each distinct notification source. However, the order of handling notifications from the same source is unspecified and is at the discretion of the client.
		/// </summary>
		MostRecent = 3,

		/// <summary>
		/// The client should stop processing the current notification and process the most recent notification for the element.
		/// </summary>
		CurrentThenMostRecent = 4
	}
}
