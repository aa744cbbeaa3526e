namespace LorreNor.Uc.UiAutomation
{
	/// <summary>
	/// Identifies an automation event.
	/// </summary>
	internal enum AutomationEvent
	{
		/// <summary>
		/// A ToolTip element is displayed.
		/// </summary>
		ToolTipOpened = 20000,

		/// <summary>
		/// A ToolTip element is hidden.
		/// </summary>
		ToolTipClosed = 20001,

		/// <summary>
		/// A significant portion of the user interface (UI) has been changed.
		/// </summary>
		StructureChanged = 20002,

		/// <summary>
		/// A menu element is displayed.
		/// </summary>
		MenuOpenedEvent = 20003,

		/// <summary>
		/// One or more properties exposed by a UI Automation element have changed.
		/// </summary>
		AutomationPropertyChanged = 20004,

		/// <summary>
		/// Focus has changed.
		/// </summary>
		AutomationFocusChanged = 20005,

		/// <summary>
		/// Indicates that a provider has loaded content asynchronously.
		/// </summary>
		AsyncContentLoaded = 20006,

		/// <summary>
		/// A menu element is hidden.
		/// </summary>
		MenuClosed = 20007,

		/// <summary>
		/// The layout has been changed or invalidated.
		/// </summary>
		LayoutInvalidated = 20008,

		/// <summary>
		/// An invoke request is made.
		/// </summary>
		Invoke_Invoked = 20009,

		/// <summary>
		/// A UI element is added to the current selection.
		/// </summary>
		SelectionItem_ElementAddedToSelection = 20010,

		/// <summary>
		/// A UI element is removed from the current selection.
		/// </summary>
		SelectionItem_ElementRemovedFromSelection = 20011,

		/// <summary>
		/// An element has been selected.
		/// </summary>
		SelectionItem_ElementSelected = 20012,

		/// <summary>
		/// The selection has changed.
		/// </summary>
		Selection_Invalidated = 20013,

		/// <summary>
		/// The text selection within a text control has changed.
		/// </summary>
		Text_TextSelectionChanged = 20014,

		/// <summary>
		/// The text of a text or combo box control is changed.
		/// </summary>
		Text_TextChanged = 20015,

		/// <summary>
		/// A window has been opened.
		/// </summary>
		Window_WindowOpened = 20016,

		/// <summary>
		/// A window has been closed.
		/// </summary>
		Window_WindowClosed = 20017,

		/// <summary>
		/// A menu or submenu has entered the Menu mode state.
		/// </summary>
		MenuModeStart = 20018,

		/// <summary>
		/// The active menu has left the Menu mode state.
		/// </summary>
		MenuModeEnd = 20019,

		/// <summary>
		/// An injected input event has reached its target.
		/// </summary>
		InputReachedTarget = 20020,

		/// <summary>
		/// An injected input event has reached another element instead of its target.
		/// </summary>
		InputReachedOtherElement = 20021,

		/// <summary>
		/// An injected input event has been discarded by the system.
		/// </summary>
		InputDiscarded = 20022,

		/// <summary>
		/// An application wants to play a sound.
		/// </summary>
		SystemAlert = 20023,

		/// <summary>
		/// Notify that the active region(s) of an element have changed.
		/// </summary>
		LiveRegionChanged = 20024,

		/// <summary>
		/// The HostedFragmentRoot collection has changed.
		/// </summary>
		HostedFragmentRootsInvalidated = 20025,

		/// <summary>
		/// The object is being dragged.
		/// </summary>
		Drag_DragStart = 20026,

		/// <summary>
		/// The drag operation was aborted by the user.
		/// </summary>
		Drag_DragCancel = 20027,

		/// <summary>
		/// The drag object was dropped.
		/// </summary>
		Drag_DragComplete = 20028,

		/// <summary>
		/// The pointer has entered the target element within the bounds.
		/// </summary>
		DropTarget_DragEnter = 20029,

		/// <summary>
		/// The pointer has left the target element within the bounds.
		/// </summary>
		DropTarget_DragLeave = 20030,

		/// <summary>
		/// The object was dropped on the target.
		/// </summary>
		DropTarget_Dropped = 20031,

		/// <summary>
		/// Text is being changed
		/// </summary>
		TextEdit_TextChanged = 20032,

		/// <summary>
		/// The target of a conversion within the text control has changed.
		/// </summary>
		TextEdit_ConversionTargetChanged = 20033,

		/// <summary>
		/// Something has changed within the provider object
		/// </summary>
		Changes = 20034
	}
}
