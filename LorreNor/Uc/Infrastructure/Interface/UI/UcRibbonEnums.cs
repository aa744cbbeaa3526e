/*
 * Ribbon appearance and layout enums with explicit numeric values, so each member keeps its number
 * regardless of declaration order or later insertions.
 */
namespace LorreNor.Uc.Infrastructure.Interface.UI
{
	public enum UcRibbonAppearanceAlpha
	{
		/// <summary>
		/// Default is zero in most of these enums, which is also the value of an unassigned field.
		/// </summary>
		Default = 0,
		UseAlphaLevel = 1,
		Opaque = 2,
		Transparent = 3,
	}

	public enum UcRibbonAppearanceGradientAlignment
	{
		Default = 0,
		Element = 1,
		Form = 2,
		Container = 3,
		Client = 4,
	}

	/// <summary>
	/// Glass styles run from 11 to 34 in blocks of three per edge (Top, Bottom, Left, Right), plain
	/// first and then Bright; 35 to 38 combine a direction with a 50 glass.
	/// </summary>
	public enum UcRibbonAppearanceGradientStyle
	{
		Default = 0,
		None = 1,
		Vertical = 2,
		Horizontal = 3,
		BackwardDiagonal = 4,
		ForwardDiagonal = 5,
		HorizontalBump = 6,
		VerticalBump = 7,
		Circular = 8,
		Rectangular = 9,
		Elliptical = 10,
		GlassTop20 = 11,
		GlassTop37 = 12,
		GlassTop50 = 13,
		GlassBottom20 = 14,
		GlassBottom37 = 15,
		GlassBottom50 = 16,
		GlassLeft20 = 17,
		GlassLeft37 = 18,
		GlassLeft50 = 19,
		GlassRight20 = 20,
		GlassRight37 = 21,
		GlassRight50 = 22,
		GlassTop20Bright = 23,
		GlassTop37Bright = 24,
		GlassTop50Bright = 25,
		GlassBottom20Bright = 26,
		GlassBottom37Bright = 27,
		GlassBottom50Bright = 28,
		GlassLeft20Bright = 29,
		GlassLeft37Bright = 30,
		GlassLeft50Bright = 31,
		GlassRight20Bright = 32,
		GlassRight37Bright = 33,
		GlassRight50Bright = 34,
		HorizontalWithGlassTop50 = 35,
		VerticalWithGlassRight50 = 36,
		HorizontalWithGlassBottom50 = 37,
		VerticalWithGlassLeft50 = 38,
	}

	public enum UcRibbonDropDownArrowStyle
	{
		Default = 0,
		None = 1,
		Standard = 2,
		Segmented = 3,
		SegmentedStateButton = 4,
	}

	public enum UcRibbonGroupLayoutAlignment
	{
		Default = 0,
		Near = 1,
		Center = 2,
		Far = 3,
	}

	public enum UcRibbonGroupToolLayoutDirection
	{
		/// <summary>
		/// There is no Default member here, so a zero or unset value means Vertical.
		/// </summary>
		Vertical = 0,
		Horizontal = 1,
	}

	public enum UcRibbonToolDisplayStyle
	{
		Default = 0,
		DefaultForToolType = 1,
		TextOnlyAlways = 2,
		TextOnlyInMenus = 3,
		ImageAndText = 4,
		ImageOnlyOnToolbars = 5,
	}

	public enum UcRibbonToolFrame
	{
		/// <summary>
		/// NoFrame is -1, so the zero or unset value is Blue rather than no frame.
		/// </summary>
		NoFrame = -1,
		Blue = 0,
		DarkBlue = 1,
		Green = 2,
		Red = 3,
		Yellow = 4,
		CheckedButton = 5,
	}

	public enum UcRibbonToolSize
	{
		Default = 0,
		ImageOnly = 1,
		Normal = 2,
		Large = 3,
	}
}
