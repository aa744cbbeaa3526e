/*
 * Blanks the shown text of grid cells whose column format is a single space, working as a creation
 * filter that runs before a text element builds its child elements.
 */
using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace LorreNor.Navigator
{
    internal sealed class CellValueBasedCreationFilter : IUIElementCreationFilter
    {
        private const string WhiteSpace = " ";

        void IUIElementCreationFilter.AfterCreateChildElements(UIElement parent)
        {
        }

        bool IUIElementCreationFilter.BeforeCreateChildElements(UIElement parent)
        {
            var cell = parent as TextUIElement;
            if (cell == null)
                return false;

            UltraGridCell context = cell.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (context != null)
            {
                if (context.Column.Format == WhiteSpace)
                    cell.Text = String.Empty;
            }

            // Returning false lets the grid create child elements as usual, with only the text
            // changed.
            return false;
        }
    }
}
