// Stands in for Infragistics.Win.UltraWinToolTip (UltraToolTipManager, UltraToolTipInfo) and Infragistics.Win.ToolTip
// (Infragistics WinForms): tooltips of controls, shown through the WinForms ToolTip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
	/// <summary>The tooltip settings of one control.</summary>
	public class UltraToolTipInfo
	{
		public string ToolTipText { get; set; }
		public string ToolTipTitle { get; set; }
		public string ToolTipTextFormatted { get; set; }
		public DefaultableBoolean Enabled { get; set; }

		/// <summary>The text to show: the formatted text with its markup removed, else the plain text.</summary>
		internal string TextToShow
		{
			get
			{
				if (!string.IsNullOrEmpty(ToolTipTextFormatted))
					return Regex.Replace(Regex.Replace(ToolTipTextFormatted, "<br\\s*/?>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", string.Empty);
				return ToolTipText;
			}
		}
	}

	/// <summary>Keeps a tooltip per control and shows it when the mouse rests on the control.</summary>
	public class UltraToolTipManager : Component
	{
		private readonly System.Windows.Forms.ToolTip tip = new System.Windows.Forms.ToolTip();
		private readonly Dictionary<Control, UltraToolTipInfo> infos = new Dictionary<Control, UltraToolTipInfo>();
		private Control shownOn;

		public UltraToolTipManager() { }
		public UltraToolTipManager(IContainer container) { container?.Add(this); }

		public Control ContainingControl { get; set; }
		public int AutoPopDelay { get { return tip.AutoPopDelay; } set { tip.AutoPopDelay = value > 0 ? value : 32767; } }
		public int InitialDelay { get { return tip.InitialDelay; } set { tip.InitialDelay = value; } }
		public ToolTipDisplayStyle DisplayStyle { get; set; }
		public ToolTipImage ToolTipImage { get; set; }
		public ToolTipTextStyle ToolTipTextStyle { get; set; }

		/// <summary>The tooltip info of <paramref name="control"/>, made on first use; it shows while the mouse rests on the control.</summary>
		public UltraToolTipInfo GetUltraToolTip(Control control)
		{
			UltraToolTipInfo info;
			if (!infos.TryGetValue(control, out info))
			{
				infos[control] = info = new UltraToolTipInfo();
				control.MouseHover += (s, e) => ShowToolTip(control);
				control.MouseLeave += (s, e) => HideToolTip();
			}
			return info;
		}

		private void ShowToolTip(Control control)
		{
			Point p = control.PointToClient(Cursor.Position);
			ShowToolTip(control, new Point(p.X + 16, p.Y + 16));
		}

		/// <summary>Shows the control's tooltip (unless disabled or empty) at <paramref name="location"/> in the control.</summary>
		public void ShowToolTip(Control control, Point location)
		{
			var info = GetUltraToolTip(control);
			if (info.Enabled == DefaultableBoolean.False || string.IsNullOrEmpty(info.TextToShow)) return;
			tip.ToolTipTitle = info.ToolTipTitle ?? string.Empty;
			tip.Show(info.TextToShow, control, location.X, location.Y, tip.AutoPopDelay);
			shownOn = control;
		}

		public void HideToolTip() { if (shownOn != null) tip.Hide(shownOn); shownOn = null; }

		protected override void Dispose(bool disposing) { if (disposing) tip.Dispose(); base.Dispose(disposing); }
	}
}

namespace Infragistics.Win
{
	/// <summary>A tooltip for one control, shown on demand.</summary>
	public class ToolTip
	{
		private readonly Control control;
		private readonly System.Windows.Forms.ToolTip tip = new System.Windows.Forms.ToolTip();

		public ToolTip(Control control) { this.control = control; }

		public ToolTipDisplayStyle DisplayStyle { get; set; }
		public string ToolTipText { get; set; }
		public int InitialDelay { get { return tip.InitialDelay; } set { tip.InitialDelay = value; } }
		public int AutoPopDelay { get { return tip.AutoPopDelay; } set { tip.AutoPopDelay = value; } }

		/// <summary>Shows the text at <paramref name="point"/> (screen coordinates).</summary>
		public void Show(Point point)
		{
			tip.IsBalloon = DisplayStyle == ToolTipDisplayStyle.BalloonTip;
			Point p = control.PointToClient(point);
			tip.Show(ToolTipText ?? string.Empty, control, p.X, p.Y, tip.AutoPopDelay > 0 ? tip.AutoPopDelay : 2000);
		}
	}
}
