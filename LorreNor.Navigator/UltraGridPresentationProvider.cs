/*
 * Binds UltraGrid controls to presentation templates and keeps each grid's selection mirrored in a
 * per-grid record. SetPresentation registers a grid, attaches the mouse-up handler and lays out
 * the columns. After that, mouse-ups and the row selector menu actions (through SelectRows and
 * HideRows) all end in SyncSelection, which raises SelectionChanged only when the selected rows
 * really differ. A right click over a column opens the shared header menu. Its items call
 * SetColumnHidden, which raises ColumnVisibilityChanged. Reset unregisters a grid, detaches the
 * handler and empties ReferenceAuditEntries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using LorreNor.Templates;
using LorreNor.Templates.Types;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Shows query results in an UltraGrid as a presentation template says: a column listed in the
    /// template's headers gets its caption, tooltip, format and position, a column not listed is
    /// hidden. Keeps per grid the template and the rows the user selected, offers the row
    /// selector menu (select all, clear, hide selected, show hidden) and, on a right click on a
    /// column header, the header menu that hides and shows the template's columns.
    /// </summary>
    internal sealed class UltraGridPresentationProvider : IPresentationProvider
    {
        /// <summary>
        /// Per-grid state: the container as given, the template chosen when the grid was
        /// registered, and the selection last copied by SyncSelection, against which later
        /// selections are compared.
        /// </summary>
        internal sealed class GridPresentation
        {
            internal GridPresentation(ITemplateContainerType container, PresentationTemplateType template)
            {
                Container = container;
                DefaultTemplate = template;
            }

            public ITemplateContainerType Container { get; }

            public PresentationTemplateType DefaultTemplate { get; }

            public bool HasDefaultTemplate => DefaultTemplate != null;

            /// <summary>
            /// A missing template gives false here instead of an exception on Reference.
            /// </summary>
            public bool HasReferences => HasDefaultTemplate && DefaultTemplate.Reference.Count > 0;

            public List<UltraGridRow> SelectedRows { get; } = new List<UltraGridRow>();
        }

        /// <summary>
        /// A grid is a key here exactly while OnGridMouseUp is attached to it, so presence of the
        /// key is what prevents a second subscription.
        /// </summary>
        public Dictionary<UltraGrid, GridPresentation> ControlCollection { get; } = new Dictionary<UltraGrid, GridPresentation>();

        /// <summary>Audit entry of each loaded reference, by reference address.</summary>
        public Dictionary<string, Guid> ReferenceAuditEntries { get; } = new Dictionary<string, Guid>();

        /// <summary>
        /// Multi lets SelectRows keep every row passed in; any other value keeps only the first.
        /// </summary>
        public RowSelectionMode RowSelection { get; set; } = RowSelectionMode.Multi;

        /// <summary>One header menu for all grids, reused between shows; its Tag is the clicked column.</summary>
        private readonly ContextMenuStrip headerMenu = new ContextMenuStrip();

        public event ColumnVisibilityChangedEventHandler ColumnVisibilityChanged;
        public event BeforeShowHeaderMenuEventHandler BeforeHeaderMenuShow;
        public event EventHandler SelectionChanged;
        public event HiddenRowsEventHandler HiddenRowsChanged;
        public event HiperlinkClickEventHandler HiperlinkClicked;
        public event ReferenceLoadedEventHandler ReferenceLoaded;

        [Obsolete("Данный метод не использует справочники и будет удален")]
        public void SetPresentation(IServiceProvider serviceProvider, Control control, ITemplateContainerType value)
        {
            // Forwards with no context name and no sites.
            SetPresentation(serviceProvider, null, null, control, value);
        }

        public void SetPresentation(IServiceProvider serviceProvider, string communicationContextName, Control control, ITemplateContainerType value)
        {
            SetPresentation(serviceProvider, communicationContextName, null, control, value);
        }

        public void SetPresentation(IServiceProvider serviceProvider, string communicationContextName, string sites, Control control, ITemplateContainerType value)
        {
            // A control that is not an UltraGrid fails this cast with an InvalidCastException.
            var grid = (UltraGrid)control;
            // The container's current template wins; otherwise the first template of a
            // presentation container; otherwise null, and then ApplyHeaders leaves the columns
            // untouched.
            PresentationTemplateType template = value.CurrentTemplate as PresentationTemplateType
                                                ?? (value as PresentationTemplateContainerType)?.PresentationTemplate.FirstOrDefault();
            // Calling again for the same grid replaces its entry without adding a second handler.
            if (!ControlCollection.ContainsKey(grid))
                grid.MouseUp += OnGridMouseUp;
            // The new entry starts with an empty selection list, so SyncSelection below raises
            // SelectionChanged if the grid already has selected rows.
            ControlCollection[grid] = new GridPresentation(value, template);
            ApplyHeaders(grid, template);
            SyncSelection(grid);
        }

        public void Reset(Control control)
        {
            var grid = control as UltraGrid;
            // A non-grid or an unregistered grid is ignored, so nothing is detached or cleared.
            if (grid == null || !ControlCollection.Remove(grid))
                return;
            grid.MouseUp -= OnGridMouseUp;
            ReferenceAuditEntries.Clear();
        }

        public ITemplateContainerType GetPresentation(Control control)
        {
            GridPresentation presentation;
            var grid = control as UltraGrid;
            return grid != null && ControlCollection.TryGetValue(grid, out presentation) ? presentation.Container : null;
        }

        /// <summary>Applies the template again (after the data changed) and re-reads the selection.</summary>
        public void RefreshView(UltraGrid grid)
        {
            GridPresentation presentation;
            if (!ControlCollection.TryGetValue(grid, out presentation))
                return;
            // Uses the template stored at registration, not a fresh read of the container's
            // current template.
            ApplyHeaders(grid, presentation.DefaultTemplate);
            SyncSelection(grid);
        }

        public void PopulateRowSelectorMenu(ToolStrip owner, Point location, UltraGrid grid, ToolStripDropDownDirection direction)
        {
            var menu = new ContextMenuStrip();
            // Only visible rows are selected; in single-row mode this means the first visible row.
            menu.Items.Add("Выбрать все записи", null, (s, e) => SelectRows(grid, grid.Rows.Where(r => !r.Hidden)));
            menu.Items.Add("Снять выделение", null, (s, e) => SelectRows(grid, Enumerable.Empty<UltraGridRow>()));
            // ToList takes a snapshot, since HideRows removes these rows from the grid's selection
            // while walking the list.
            menu.Items.Add("Скрыть выбранные записи", null, (s, e) => HideRows(grid, grid.Selected.Rows.ToList()));
            menu.Items.Add("Показать скрытые записи", null, (s, e) => HideRows(grid, null));
            // Disposal is posted to the message queue rather than run inside the Closed event of
            // the menu being disposed.
            menu.Closed += (s, e) => menu.BeginInvoke(new Action(menu.Dispose));
            menu.Show(owner, location, direction);
        }

        private static void ApplyHeaders(UltraGrid grid, PresentationTemplateType template)
        {
            if (template == null || grid.DisplayLayout.Bands.Count == 0)
                return;
            // Only the first band's columns are laid out.
            foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
            {
                // Keys match headers ignoring case, so a column keyed "Name" takes the header
                // named "name". The header's list index becomes the column's visible position.
                int index = template.Header.FindIndex(h => string.Equals(h.Name, column.Key, StringComparison.OrdinalIgnoreCase));
                column.Hidden = index < 0;
                if (index < 0)
                    continue;
                HeaderType header = template.Header[index];
                // An empty caption or format keeps the grid's own value, but the tooltip is always
                // overwritten, even with null or empty text.
                if (!string.IsNullOrEmpty(header.Caption))
                    column.Header.Caption = header.Caption;
                column.Header.ToolTipText = header.TooltipText;
                if (!string.IsNullOrEmpty(header.Format))
                    column.Format = header.Format;
                column.Header.VisiblePosition = index;
            }
        }

        private void SelectRows(UltraGrid grid, IEnumerable<UltraGridRow> rows)
        {
            grid.Selected.Rows.Clear();
            // With an empty sequence the selection simply ends up cleared.
            foreach (UltraGridRow row in RowSelection == RowSelectionMode.Multi ? rows : rows.Take(1))
                grid.Selected.Rows.Add(row);
            SyncSelection(grid);
        }

        /// <summary>Hides the given rows; null shows every hidden row again.</summary>
        private void HideRows(UltraGrid grid, List<UltraGridRow> rows)
        {
            foreach (UltraGridRow row in grid.Rows)
                row.Hidden = rows != null && (row.Hidden || rows.Contains(row));
            if (rows != null)
                foreach (UltraGridRow row in rows)
                    grid.Selected.Rows.Remove(row);
            // The count covers the grid's top-level rows after the change.
            HiddenRowsChanged?.Invoke(this, new HiddenRowsEventArgs(grid.Rows.Count(r => r.Hidden)));
            SyncSelection(grid);
        }

        private void OnGridMouseUp(object sender, MouseEventArgs e)
        {
            var grid = (UltraGrid)sender;
            // Selection is synced on every button before the right-click test, since any click may
            // have changed it.
            SyncSelection(grid);
            if (e.Button != MouseButtons.Right)
                return;
            // The menu opens only when the element under the pointer carries a column context.
            var column = grid.DisplayLayout.UIElement.ElementFromPoint(e.Location)?.GetContext(typeof(UltraGridColumn)) as UltraGridColumn;
            if (column != null)
                ShowHeaderMenu(grid, column, e.Location);
        }

        /// <summary>
        /// "Скрыть колонку" hides the clicked column, "Колонки" lists the template's columns with
        /// a check mark for the visible ones; each change raises ColumnVisibilityChanged.
        /// BeforeHeaderMenuShow lets the owner add its own items before the menu opens.
        /// </summary>
        private void ShowHeaderMenu(UltraGrid grid, UltraGridColumn column, Point location)
        {
            // The hide item's handler reads Tag when clicked, so this single handler serves
            // whichever column was clicked last.
            headerMenu.Tag = column;
            // Items are created once and found again by name on later shows.
            if (!headerMenu.Items.ContainsKey("hide"))
                headerMenu.Items.Add(new ToolStripMenuItem("Скрыть колонку", null, (s, e) => SetColumnHidden((UltraGridColumn)headerMenu.Tag, true), "hide"));
            if (!headerMenu.Items.ContainsKey("columns"))
                headerMenu.Items.Add(new ToolStripMenuItem("Колонки") { Name = "columns" });
            var columnsItem = (ToolStripMenuItem)headerMenu.Items["columns"];
            // The column list is rebuilt on each show so the check marks reflect current
            // visibility.
            columnsItem.DropDownItems.Clear();
            // The indexer cannot miss here, because this path runs from OnGridMouseUp, which is
            // attached only while the grid is registered.
            PresentationTemplateType template = ControlCollection[grid].DefaultTemplate;
            foreach (UltraGridColumn c in grid.DisplayLayout.Bands[0].Columns)
            {
                // Without a template, every first-band column is listed.
                if (template != null && !template.Header.Exists(h => string.Equals(h.Name, c.Key, StringComparison.OrdinalIgnoreCase)))
                    continue;
                // A per-iteration copy, so each item's handler toggles its own column.
                UltraGridColumn target = c;
                columnsItem.DropDownItems.Add(new ToolStripMenuItem(c.Header.Caption, null, (s, e) => SetColumnHidden(target, !target.Hidden)) { Checked = !c.Hidden });
            }
            headerMenu.Items["hide"].Enabled = !column.Hidden;
            // Raised after the menu is built, so the owner sees and can change the final items.
            BeforeHeaderMenuShow?.Invoke(this, new HeaderMenuEventArgs(headerMenu, column));
            headerMenu.Show(grid, location);
        }

        private void SetColumnHidden(UltraGridColumn column, bool hidden)
        {
            // An unchanged state returns early, so ColumnVisibilityChanged fires only on a real
            // change.
            if (column.Hidden == hidden)
                return;
            column.Hidden = hidden;
            ColumnVisibilityChanged?.Invoke(this, new HeaderClickEventArgs(column));
        }

        /// <summary>Copies the grid's selected rows into the presentation and tells when they changed.</summary>
        private void SyncSelection(UltraGrid grid)
        {
            GridPresentation presentation;
            if (!ControlCollection.TryGetValue(grid, out presentation))
                return;
            List<UltraGridRow> selected = grid.Selected.Rows.ToList();
            // The comparison is order-sensitive: the same rows in a new order count as a change
            // and refresh the copy.
            if (selected.SequenceEqual(presentation.SelectedRows))
                return;
            presentation.SelectedRows.Clear();
            presentation.SelectedRows.AddRange(selected);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
