/*
 * Floating tool window that shows a tooltip panel beside a parent form and answers three commands:
 * show, hide and toggle. A user close only hides the form, so the same instance stays available
 * for the next command.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win;
using Microsoft.Practices.CompositeUI.Commands;

namespace LorreNor.Uc.Infrastructure.Layout.UI
{
	public partial class TooltipFloatingWindows : Form
	{
		#region Поля

		/// <summary>
		/// Passed to Show as owner each time the window is displayed.
		/// </summary>
		private readonly Form _parentForm;

		#endregion

		#region Конструкторы

		/// <summary>
		/// Конструирует объект класса <c>TooltipFloatingWindows</c>.
		/// </summary>
		public TooltipFloatingWindows(Form parentForm)
		{
			_parentForm = parentForm;

			InitializeComponent();

			var infoPanel = new LorreNor.Uc.Infrastructure.Layout.UI.Tooltip.TooltipInfoPanel();
			tooltipPanel.ClientArea.Controls.Add(infoPanel);
		}

		#endregion Конструкторы

		#region Команды

		/// <summary>
		/// Обработчик команды "Вызов Подсказки".
		/// </summary>
		[CommandHandler("command: UnifiedClient.CAI.Interface.UcShowTooltipButton")]
		public void UcShowTooltipCommandHandler(object sender, EventArgs e)
		{
			// Show is skipped when the window is already visible, so repeated show commands do
			// nothing.
			if (!Visible)
				Show(_parentForm);
		}

		/// <summary>
		/// Обработчик команды "Скрыть Подсказку".
		/// </summary>
		[CommandHandler("command: UnifiedClient.CAI.Interface.UcHideTooltipButton")]
		public void UcHideTooltipCommandHandler(object sender, EventArgs e)
		{
			Visible = false;
		}

		/// <summary>
		/// Обработчик команды "Переключить Подсказку".
		/// </summary>
		[CommandHandler("command: UnifiedClient.CAI.Interface.UcToggleTooltipButton")]
		public void UcToggleTooltipCommandHandler(object sender, EventArgs e)
		{
			if (!Visible)
				Show(_parentForm);
			else
				Visible = false;
		}

		#endregion Команды

		private void TooltipFloatingWindowsFormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				Visible = false;
				// Cancelling the close keeps the form and its panel alive; other close reasons,
				// such as application exit, proceed normally.
				e.Cancel = true;
			}
		}
	}
}
