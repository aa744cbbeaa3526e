/*
 * Extends the CompositeUI WinForms window smart-part info with a string-keyed settings dictionary
 * that callers fill through Keys.
 */
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.WinForms;

namespace LorreNor.Uc.Infrastructure.Library.UI
{
	public class WindowSmartPartInfo : Microsoft.Practices.CompositeUI.WinForms.WindowSmartPartInfo
	{
		public IDictionary<string, object> Keys { get { return settings; } }

		private readonly Dictionary<string, object> settings = new Dictionary<string, object>();
	}
}
