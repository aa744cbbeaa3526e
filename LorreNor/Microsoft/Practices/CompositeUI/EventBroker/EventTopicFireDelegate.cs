using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
	/// <summary>
	/// Delegate which should be implemented in the generated code, to check authorization and to fire the event.
	/// </summary>
	internal delegate void EventTopicFireDelegate(object sender, EventArgs e, List<Exception> exceptions, TraceSource traceSource);
}
