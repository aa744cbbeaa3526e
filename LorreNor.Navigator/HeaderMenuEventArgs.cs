/*
 * Carries a context menu strip and the grid column it relates to as event data; the constructor
 * throws ArgumentNullException if either is null.
 */
using System;

namespace LorreNor.Navigator
{
	internal sealed class HeaderMenuEventArgs : EventArgs
	{
		public HeaderMenuEventArgs(System.Windows.Forms.ContextMenuStrip menuStrip, Infragistics.Win.UltraWinGrid.UltraGridColumn column)
		{
			this.MenuStrip = menuStrip ?? throw new ArgumentNullException(nameof(menuStrip));
			this.Column = column ?? throw new ArgumentNullException(nameof(column));
		}

		public System.Windows.Forms.ContextMenuStrip MenuStrip { get; }

		public Infragistics.Win.UltraWinGrid.UltraGridColumn Column { get; }
	}
}
