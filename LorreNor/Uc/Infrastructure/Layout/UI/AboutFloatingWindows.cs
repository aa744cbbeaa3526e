/*
 * Hosts an about-info panel in a tool window owned by a parent form. A command toggles it next to
 * the cursor, and the panel's close event or a user close only hides it, so the same instance is
 * reused.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win;
using Microsoft.Practices.CompositeUI.Commands;

namespace LorreNor.Uc.Infrastructure.Layout.UI
{
	internal partial class AboutFloatingWindows : Form
	{
		#region Поля

		private readonly Form _parentForm;

		#endregion

		#region Конструкторы

		public AboutFloatingWindows(Form parentForm)
		{
			_parentForm = parentForm;

			InitializeComponent();

			var infoPanel = new LorreNor.Uc.Infrastructure.Layout.UI.About.AboutInfoPanel();
			aboutPanel.ClientArea.Controls.Add(infoPanel);
			infoPanel.OnClose += infoPanel_OnClose;
		}

		#endregion

		#region Обработчики событий

		private void infoPanel_OnClose(object sender, EventArgs e)
		{
			Visible = false;
		}

		#endregion

		#region Команды

		[CommandHandler("command: UnifiedClient.CAI.Interface.UcShowAboutButton")]
		public void UcWindowNavigationBackCommandHandler(object sender, EventArgs e)
		{
			// The window's right edge is placed at the cursor: cursor X 1000 with width 584 gives
			// left 416, and the top matches the cursor's Y.
			Location = new System.Drawing.Point(Cursor.Position.X - Size.Width, Cursor.Position.Y);
			if (!Visible)
				Show(_parentForm);
			else
				Visible = false;
		}
		#endregion

		private void TooltipFloatingWindowsFormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				Visible = false;
				e.Cancel = true;
			}
		}
	}
}
