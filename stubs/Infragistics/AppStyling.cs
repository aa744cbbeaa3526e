// Stands in for Infragistics.Win.AppStyling.StyleManager and Infragistics.Shared.ResourceCustomizer (Infragistics
// WinForms): the style library loader and the table of customised control strings. A style library only restyles the
// controls' look, which the WinForms controls here keep, so StyleManager.Load only checks that the file is there.
using System;
using System.Collections.Generic;
using System.IO;

namespace Infragistics.Win.AppStyling
{
	public static class StyleManager
	{
		/// <summary>Loads the style library at <paramref name="fileName"/>; false when it is missing.</summary>
		public static bool Load(string fileName, bool showErrorMessages)
		{
			if (!File.Exists(fileName)) return false;
			return true;
		}
	}
}

namespace Infragistics.Shared
{
	/// <summary>Strings of the controls changed by name (localisation).</summary>
	public class ResourceCustomizer
	{
		private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public void SetCustomizedString(string name, string value) { strings[name] = value; }
	}
}
