namespace LorreNor.Uc.UiAutomation
{
	/// <summary>
	/// Specifies the type of method that triggered the notification.
	/// </summary>
	internal enum AutomationNotificationKind
	{
		/// <summary>
		/// An item has been logically added or inserted into the object model, such as by calling the InsertItemAt method.
		/// </summary>
		ItemAdded = 0,

		/// <summary>
		/// An item has been logically removed from the object model, such as by calling the RemoveItem method.
		/// </summary>
		ItemRemoved = 1,

		/// <summary>
		/// A specific action has been completed, such as invocation of button or menu.
		/// </summary>
		ActionCompleted = 2,

		/// <summary>
		/// A specific action has been aborted, such as invocation of button or menu.
		/// </summary>
		ActionAborted = 3,

		/// <summary>
		/// Some other event has occurred.
		/// </summary>
		Other = 4
	}
}
