using LorreNor.GenericPlatform;
using System.Diagnostics;

namespace LorreNor.GenericPlatform {
	/// <summary>
	/// Represents type of execution of a GenericTask
	/// </summary>
	[DebuggerDisplay("GenericTaskExecutionMode: {name}")]
	public sealed class GenericTaskExecutionMode {
		/// <summary>
		/// DebuggerDisplay reads this field, so renaming it breaks the debugger display.
		/// </summary>
		private readonly string name;
		/// <summary>
		/// The constructor is private, so the two static instances are the only modes there are.
		/// Modes can therefore be compared by reference.
		/// </summary>
		private GenericTaskExecutionMode(string name) {
			this.name = name;
		}
		/// <summary>
		/// Gets Name of this execution mode
		/// </summary>
		public string Name {
			get {
				return this.name;
			}
		}
		/// <summary>
		/// User Interface execution mode, the task is executed synchrounously in the UI Thread
		/// </summary>
		internal static GenericTaskExecutionMode UserInterface = new GenericTaskExecutionMode("UserInterface");
		/// <summary>
		/// Background worker execution mode, the task is executed in a background thread asynchronously respect to the UI thread
		/// </summary>
		internal static GenericTaskExecutionMode BackgroundWorker = new GenericTaskExecutionMode("BackgroundWorker");

	}
}
