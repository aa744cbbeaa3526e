// Stands in for Infragistics.Win.AppStyling.StyleManager and Infragistics.Shared.ResourceCustomizer (Infragistics
// WinForms): the style library loader and the localised-string table of the controls.
using System;
using System.Collections.Generic;

namespace Infragistics.Win.AppStyling
{
	public static class StyleManager
	{
	}
}

namespace Infragistics.Shared
{
	public class ResourceCustomizer
	{
	}
}
