/*
 * Keeps the cell, row or column colors visible on selected grid cells and centers cell text
 * vertically. GetPhasesToFilter asks for the foreground phase on text elements inside a cell, and
 * for the image-background phase on embeddable editor elements inside a cell. DrawElement then
 * swaps in the chosen appearance during that phase. A small provider class hands out a cell as the
 * context for condition evaluation.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace LorreNor.Navigator
{
    internal sealed class CellValueBasedDrawFilter : IUIElementDrawFilter
    {
        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            if (drawParams.Element is TextUIElementBase && drawParams.Element.GetContext(typeof(UltraGridCell)) != null)
                return DrawPhase.BeforeDrawForeground;

            if (drawParams.Element is EmbeddableUIElementBase && drawParams.Element.GetContext(typeof(UltraGridCell)) != null)
                return DrawPhase.BeforeDrawImageBackground;

            return DrawPhase.None;
        }

        public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            UltraGridCell cell = drawParams.Element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (cell == null)
                return false;

            drawParams.AppearanceData.TextVAlign = VAlign.Middle;
            // A cell counts as selected when it, its row or its column header is selected;
            // unselected cells keep their normal look.
            if (!cell.Selected && !cell.Row.Selected && !cell.Column.Header.Selected)
                return false;

            switch (drawPhase)
            {
                case DrawPhase.BeforeDrawImageBackground:
                {
                    // The most specific appearance that has a back color wins: the cell first,
                    // then the row's cell appearance, then the column's. If none has one, the
                    // selection colors stay.
                    if (cell.HasAppearance && !cell.Appearance.BackColor.IsEmpty)
                        drawParams.AppearanceData = cell.Appearance.Data;
                    else if (cell.Row.HasCellAppearance && !cell.Row.CellAppearance.BackColor.IsEmpty)
                        drawParams.AppearanceData = cell.Row.CellAppearance.Data;
                    else if (cell.Column.HasCellAppearance && !cell.Column.CellAppearance.BackColor.IsEmpty)
                        drawParams.AppearanceData = cell.Column.CellAppearance.Data;

                    break;
                }
                case DrawPhase.BeforeDrawForeground:
                {
                    // Uses the same order of precedence, but checks the fore color.
                    if (cell.HasAppearance && !cell.Appearance.ForeColor.IsEmpty)
                        drawParams.AppearanceData = cell.Appearance.Data;
                    else if (cell.Row.HasCellAppearance && !cell.Row.CellAppearance.ForeColor.IsEmpty)
                        drawParams.AppearanceData = cell.Row.CellAppearance.Data;
                    else if (cell.Column.HasCellAppearance && !cell.Column.CellAppearance.ForeColor.IsEmpty)
                        drawParams.AppearanceData = cell.Column.CellAppearance.Data;

                    break;
                }
            }
            // Returning false keeps the default drawing, which now uses the changed appearance
            // data.
            return false;
        }
    }

    internal sealed class CellValueConditionContextProvider : IConditionContextProvider
    {
        private readonly UltraGridCell cell;

        public CellValueConditionContextProvider(UltraGridCell cell)
        {
            this.cell = cell;
        }

        public object Context
        {
            get { return cell; }
        }
    }
}
