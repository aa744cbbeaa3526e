/*
 * Shows a formatted tooltip over grid cells that lists the conditional-formatting rules of the
 * cell's column from the presentation template, and highlights the rules that the cell's value
 * satisfies. The constructor creates a tooltip manager tied to the grid and subscribes to element
 * enter and leave events. Entering a cell finds the template header by column key and builds
 * markup through GetFormattedTooltipText, which combines GetImageTag, GetOperatorName and
 * CellValueEquals for each rule, then enables the tooltip. Leaving hides and disables it. One
 * tooltip info object serves the whole grid and is overwritten on each enter, and Dispose detaches
 * the handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using LorreNor.Templates.Types;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Navigator
{
	/// <summary>
	/// Помощник для отображения информационного сообщения по условному форматированию ячейки.
	/// </summary>
	internal sealed class UltraGridCellToolTipHelper : IDisposable
	{
		/// <summary>
		/// Operator value of the is-empty rule, declared as a constant so it can serve as a case
		/// label in both GetOperatorName and CellValueEquals.
		/// </summary>
		private const ConditionOperator IsEmptyOperator = (ConditionOperator)16;
		private const ToolTipDisplayStyle TooltipDisplayStyle = (ToolTipDisplayStyle)2;

		private readonly IUcResourceManagersService resourceManager;
		private readonly PresentationTemplateType presentationTemplate;
		private readonly UltraGrid control;
		private readonly UltraToolTipManager toolTipManager;
		/// <summary>
		/// The grid's single tooltip info; its title, text and Enabled flag are rewritten on every
		/// element enter and leave.
		/// </summary>
		private readonly UltraToolTipInfo tooltipInfo;

		/// <summary>
		/// Создает экземпляр класса <see cref="UltraGridCellToolTipHelper"/>.
		/// </summary>
		/// <param name="presentationTemplate">Шаблон представления данных.</param>
		/// <param name="control">Таблица многомерного списка.</param>
		/// <param name="resourceManager">Менеджер ресурсов.</param>
		public UltraGridCellToolTipHelper(PresentationTemplateType presentationTemplate, UltraGrid control, 
			IUcResourceManagersService resourceManager)
		{
			this.presentationTemplate = presentationTemplate;
			this.control = control;
			this.resourceManager = resourceManager;

			// Formatted text style makes the tooltip text markup, which is why GetOperatorName
			// escapes the comparison signs and GetFormattedTooltipText emits span and br tags.
			this.toolTipManager = new UltraToolTipManager
			{
				InitialDelay = 300,
				AutoPopDelay = 15000,
				ContainingControl = this.control,
				DisplayStyle = TooltipDisplayStyle,
				ToolTipTextStyle = ToolTipTextStyle.Formatted
			};

			this.tooltipInfo = this.toolTipManager.GetUltraToolTip(this.control);

			// Both subscriptions are removed in Dispose; until then the grid's events keep
			// references to this helper.
			this.control.MouseEnterElement += this.grid_MouseEnterElement;
			this.control.MouseLeaveElement += this.grid_MouseLeaveElement;
		}

		/// <summary>
		/// Builds the suffix shown after a rule caption; for example, Equals with Value 5 gives "
		/// (= 5)". Unknown operators give an empty string, so only the caption is shown.
		/// </summary>
		internal static string GetOperatorName(HeaderAppearanceType appearance)
		{
			switch ((ConditionOperator)appearance.ConditionOperator)
			{
				case ConditionOperator.Equals:
					return " (= " + appearance.Value + ")";
				case ConditionOperator.NotEquals:
					return " (≠ " + appearance.Value + ")";
				case ConditionOperator.LessThan:
					// The less-than and greater-than signs are written as entities because the
					// tooltip parses its text as markup.
					return " (&lt; " + appearance.Value + ")";
				case ConditionOperator.LessThanOrEqualTo:
					return " (≤ " + appearance.Value + ")";
				case ConditionOperator.GreaterThan:
					return " (&gt; " + appearance.Value + ")";
				case ConditionOperator.GreaterThanOrEqualTo:
					return " (≥ " + appearance.Value + ")";
				case ConditionOperator.Like:
					return " (содержит '" + appearance.Value + "')";
				case ConditionOperator.Match:
					return " (совпадает с '" + appearance.Value + "')";
				case ConditionOperator.NotLike:
					return " (не содержит '" + appearance.Value + "')";
				case ConditionOperator.DoesNotMatch:
					return " (не совпадает с '" + appearance.Value + "')";
				case ConditionOperator.StartsWith:
					return " (начинается с '" + appearance.Value + "')";
				case ConditionOperator.DoesNotStartWith:
					return " (не начинается с '" + appearance.Value + "')";
				case ConditionOperator.EndsWith:
					return " (заканчивается на '" + appearance.Value + "')";
				case ConditionOperator.DoesNotEndWith:
					return " (не заканчивается на '" + appearance.Value + "')";
				case ConditionOperator.Contains:
					return " (содержит '" + appearance.Value + "')";
				case ConditionOperator.DoesNotContain:
					return " (не содержит '" + appearance.Value + "')";
				case IsEmptyOperator:
					return " (пусто)";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Decides whether one rule matches the cell; GetFormattedTooltipText uses the result to
		/// pick the bold or the grey style for that rule's line.
		/// </summary>
		internal static bool CellValueEquals(UltraGridCell cell, HeaderAppearanceType appearance)
		{
			// Null and DBNull cells match only the is-empty rule.
			if (cell.Value == DBNull.Value || cell.Value == null)
				return (ConditionOperator)appearance.ConditionOperator == IsEmptyOperator;

			// The rule value is converted to the column's type before comparing. An unconvertible
			// value is kept as the rule text, so typed comparisons do not match it.
			object targetValue;
			try
			{
				// For example, rule text "10" on an Int32 column becomes the integer 10 and is
				// compared with the cell's boxed int.
				targetValue = Convert.ChangeType(appearance.Value, cell.Column.DataType);
			}
			catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is ArgumentNullException)
			{
				targetValue = (object)appearance.Value ?? string.Empty;
			}
			switch ((ConditionOperator)appearance.ConditionOperator)
			{
				case ConditionOperator.Equals:
					// Equality holds only when the converted value has the cell's type and value;
					// a fallback string never equals a numeric cell.
					return cell.Value.Equals(targetValue);
				case ConditionOperator.NotEquals:
					return !cell.Value.Equals(targetValue);
				case ConditionOperator.LessThan:

					// Ordering comparisons go through decimal, or DateTime for dates, so only numeric
					// and date values work; for example a string column gives a string target and returns false.
					return targetValue.GetType().IsValueType && CompareOrdered(cell.Value, targetValue) < 0;
				case ConditionOperator.LessThanOrEqualTo:
					return targetValue.GetType().IsValueType && CompareOrdered(cell.Value, targetValue) <= 0;
				case ConditionOperator.GreaterThan:
					return targetValue.GetType().IsValueType && CompareOrdered(cell.Value, targetValue) > 0;
				case ConditionOperator.GreaterThanOrEqualTo:
					return targetValue.GetType().IsValueType && CompareOrdered(cell.Value, targetValue) >= 0;
				case ConditionOperator.Like:
					// Text operators use the cell's ToString output and the raw rule text,
					// case-sensitively, and ignore the converted value.
					return cell.Value.ToString().Contains(appearance.Value);
				case ConditionOperator.Match:
					return cell.Value.ToString() == appearance.Value;
				case ConditionOperator.NotLike:
					return !cell.Value.ToString().Contains(appearance.Value);
				case ConditionOperator.DoesNotMatch:
					return cell.Value.ToString() != appearance.Value;
				case ConditionOperator.StartsWith:
					return cell.Value.ToString().StartsWith(appearance.Value);
				case ConditionOperator.DoesNotStartWith:
					return !cell.Value.ToString().StartsWith(appearance.Value);
				case ConditionOperator.EndsWith:
					return cell.Value.ToString().EndsWith(appearance.Value);
				case ConditionOperator.DoesNotEndWith:
					return !cell.Value.ToString().EndsWith(appearance.Value);
				case ConditionOperator.Contains:
					return cell.Value.ToString().Contains(appearance.Value);
				case ConditionOperator.DoesNotContain:
					return !cell.Value.ToString().Contains(appearance.Value);
				case IsEmptyOperator:
					// Reached only for non-null values, so it matches values whose text is empty,
					// such as an empty string.
					return string.IsNullOrEmpty(cell.Value.ToString());
				default:
					return false;
			}
		}

		/// <summary>
		/// DateTimes are compared directly, and everything else is converted to decimal; for
		/// example, cell 7 against target 10.5 gives a negative result, so LessThan matches.
		/// </summary>
		private static int CompareOrdered(object value, object target)
		{
			if (value is DateTime && target is DateTime)
				return ((DateTime)value).CompareTo((DateTime)target);
			return Convert.ToDecimal(value).CompareTo(Convert.ToDecimal(target));
		}

		/// <summary>
		/// Any element other than a cell with an actual cell returns early and leaves the tooltip
		/// as it is.
		/// </summary>
		private void grid_MouseEnterElement(object sender, UIElementEventArgs e)
		{
			var element = e.Element;
			var cellElement = element as CellUIElement;
			if (cellElement == null || cellElement.Cell == null)
				return;

			// Columns that have no template header, or a header with no rules, get no tooltip.
			var header = this.presentationTemplate.Header.Find(h => h.Name == cellElement.Column.Key);
			if (header == null || header.Appearance.Count == 0)
				return;
			// The caption is used as the title, and the header's tooltip text replaces it when the
			// caption is empty.
			this.tooltipInfo.ToolTipTitle = !string.IsNullOrEmpty(header.Caption) ? header.Caption : header.TooltipText;
			this.tooltipInfo.ToolTipTextFormatted = this.GetFormattedTooltipText(header, cellElement.Cell);
			
			// Enabled is switched back on here because every leave event turns it off.
			this.tooltipInfo.Enabled = DefaultableBoolean.True;
		}

		private void grid_MouseLeaveElement(object sender, UIElementEventArgs e)
		{
			// Hiding and disabling on each leave keeps the previous cell's tooltip from showing
			// over other elements.
			this.toolTipManager.HideToolTip();
			this.tooltipInfo.Enabled = DefaultableBoolean.False;
		}

		/// <summary>
		/// Produces one line per rule in template order: image tag, caption and operator suffix.
		/// For example, with rules "High (&gt; 100)" and "Low (&lt; 10)", a cell holding 150 shows
		/// only the first line in bold italic.
		/// </summary>
		private string GetFormattedTooltipText(HeaderType header, UltraGridCell cell)
		{
			var lines = new List<string>();
			foreach (var appearance in header.Appearance)
			{
				var line = appearance.Caption + GetOperatorName(appearance);
				line = CellValueEquals(cell, appearance) ? @"<span style=""font-style:italic; font-weight:bold;"">" + line + "</span>"
					: @"<span style=""color:#333333;"">" + line + "</span>";
				lines.Add(this.GetImageTag(appearance) + line);
			}

			return string.Join("<br/>", lines);
		}

		/// <summary>
		/// Takes the image from the named resource manager when one is given, and otherwise from
		/// the default lookup. With no back colour it returns the image's tag, or an empty string
		/// when there is no image.
		/// </summary>
		private string GetImageTag(HeaderAppearanceType appearance)
		{
			var image = !string.IsNullOrEmpty(appearance.ResourceManagerName)
				? ImageManager.GetImageFromResource(resourceManager, appearance.ResourceManagerName, appearance.ImageName)
				: ImageManager.GetImageFromResource(resourceManager, appearance.ImageName);

			if (string.IsNullOrEmpty(appearance.BackColor))
				return image != null ? ImageManager.GetImageTag(image, 5, 7) : string.Empty;

			// Color.FromName turns the colour text into a Color; the background takes the image's
			// size, or 16x16 when there is no image.
			var background = ImageManager.GetBackgroundBitmap(Color.FromName(appearance.BackColor), image?.Size ?? new Size(16, 16));
			if (image != null)
			{
				var merged = ImageManager.Merge(background, image);
				return ImageManager.GetImageTag(merged, 5, 7);
			}

			// With no image, the plain colour swatch gets a dim gray border.
			ImageManager.DrawBorder(background, Color.DimGray);
			return ImageManager.GetImageTag(background, 5, 7);
		}

		/// <summary>
		/// Only detaches the two grid handlers, after which the helper stops reacting to the mouse.
		/// </summary>
		public void Dispose()
		{
			this.control.MouseEnterElement -= this.grid_MouseEnterElement;
			this.control.MouseLeaveElement -= this.grid_MouseLeaveElement;
		}
	}
}
