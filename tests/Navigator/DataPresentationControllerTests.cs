/*
 * Checks that DataPresentationController applies a presentation template to an UltraGrid bound to
 * a DataTable, and that UltraGridCellToolTipHelper evaluates appearance rules against cell values.
 * Data supplies three columns and one row; EmptyServices lets the controller run with no services
 * at all.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using LorreNor.Navigator;
using LorreNor.Templates.Types;
using Xunit;

namespace Tests.Navigator
{
    public class DataPresentationControllerTests
    {
        private static DataTable Data()
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("CREATED", typeof(System.DateTime));
            table.Rows.Add(1, "Иванов", System.DateTime.Today);
            return table;
        }

        [Fact]
        public void GridShowsOnlyTheTemplatesColumnsInTemplateOrderWithTheirCaptions()
        {
            // Header names are matched to grid columns without regard to case: "created"
            // configures the CREATED column.
            var template = new PresentationTemplateType
            {
                Header = new List<HeaderType>
                {
                    new HeaderType { Name = "created", Caption = "Дата", Format = "dd.MM.yyyy", TooltipText = "Дата создания" },
                    new HeaderType { Name = "NAME", Caption = "Фамилия" },
                }
            };
            var container = new PresentationTemplateContainerType();
            container.PresentationTemplate.Add(template);
            var controller = new DataPresentationController();
            using (var grid = new UltraGrid())
            {
                grid.DataSource = Data();

                // Columns the template does not name, here ID, are expected to be hidden; the
                // named ones take caption, format, tooltip and the template's order.
                controller.SetPresentation(new EmptyServices(), "ctx", grid, container);

                ColumnsCollection columns = grid.DisplayLayout.Bands[0].Columns;
                Assert.True(columns["ID"].Hidden);
                Assert.False(columns["NAME"].Hidden);
                Assert.Equal("Фамилия", columns["NAME"].Header.Caption);
                Assert.Equal("dd.MM.yyyy", columns["CREATED"].Format);
                Assert.Equal("Дата создания", columns["CREATED"].Header.ToolTipText);
                Assert.True(columns["CREATED"].Header.VisiblePosition < columns["NAME"].Header.VisiblePosition);
                // The controller keeps the container for this grid until Reset clears it.
                Assert.Same(container, controller.GetPresentation(grid));

                controller.Reset(grid);
                Assert.Null(controller.GetPresentation(grid));
            }
        }

        [Fact]
        public void AppearanceRulesCompareDatesAndMatchAnEmptyCellToTheIsEmptyRule()
        {
            var table = Data();
            // The second row leaves CREATED empty, which the isEmpty rule must match.
            table.Rows.Add(2, "Петров", null);
            using (var grid = new UltraGrid())
            {
                grid.DataSource = table;

                // The rule's value string is compared with the cell as a date: today's date is
                // after 2000-01-01, so the first row matches.
                var after2000 = new HeaderAppearanceType { ConditionOperator = (int)ConditionOperator.GreaterThan, Value = "2000-01-01" };
                var isEmpty = new HeaderAppearanceType { ConditionOperator = 16 };
                Assert.True(UltraGridCellToolTipHelper.CellValueEquals(grid.Rows[0].Cells["CREATED"], after2000));
                Assert.False(UltraGridCellToolTipHelper.CellValueEquals(grid.Rows[0].Cells["CREATED"], isEmpty));
                Assert.True(UltraGridCellToolTipHelper.CellValueEquals(grid.Rows[1].Cells["CREATED"], isEmpty));
            }
        }

        private sealed class EmptyServices : System.IServiceProvider
        {
            /// <summary>
            /// Returns null for every service type.
            /// </summary>
            public object GetService(System.Type serviceType) => null;
        }
    }
}
