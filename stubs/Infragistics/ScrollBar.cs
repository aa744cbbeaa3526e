// Stands in for Infragistics.Win.UltraWinScrollBar.ScrollBarLook (Infragistics WinForms): the scroll bar settings of
// a control, kept as set (the WinForms scroll bars keep their own look).
namespace Infragistics.Win.UltraWinScrollBar
{
	public enum ScrollBarViewStyle { Standard, Office2007 }

	public class ScrollBarLook
	{
		public ScrollBarViewStyle ViewStyle { get; set; }
	}
}
