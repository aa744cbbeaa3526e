/*
 * Handles the buttons on the headline text editors that mirror grid columns, and exports grid data
 * while recording an audit of the export. Each headline editor's Tag holds a band-0 grid column
 * key. Its "remove" button takes that column out of the headline. Its "filter" button turns the
 * active row's cell value into the only where condition, on the matching navigator column
 * (preferring the column behind a reference), and reloads data. Hovering a button builds a tooltip
 * with the same column and operator resolution, so it describes what a click would do. Export
 * validates the sheet name, lets BeforeDataExport cancel, writes the grid to a temp file through
 * the Excel or ODS exporter after auditing, opens it and raises DataExported, reporting failures
 * through the popup message service.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using LorreNor.DataExporters;
using LorreNor.Instrumentation;
using LorreNor.Templates.Types;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.Layout;
using LanneTra.Security.Audit;
#endregion // Using Directives

namespace LorreNor.Navigator
{
    public partial class NavigatorControl : UserControl
    {
        #region Finishing event handlers of Presentation table.

        /// <summary>
        /// Handles the ButtonClick event of the btn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void headlineEditor_ButtonClick(object sender, EditorButtonEventArgs e)
        {
            // Context carries the editor whose button was clicked; clicks from anything else are
            // ignored.
            var editor = e.Context as UltraTextEditor;
            if (editor == null)
                return;

            // The editor's Tag holds the key of the band-0 grid column it mirrors; a missing tag
            // or a key no longer in the layout makes the click a no-op.
            var tag = (editor).Tag as String;
            if (String.IsNullOrEmpty(tag)
                || !gridData.DisplayLayout.Bands[0].Columns.Exists(tag))
                return;

            UltraGridColumn column = gridData.DisplayLayout.Bands[0].Columns[tag];
            // Only the "remove" and "filter" keys act; any other button key falls through with no
            // effect.
            switch (e.Button.Key)
            {
                case "remove":
                    RemoveFromHeadline(column.Key);
                    break;

                case "filter":
                    // Filtering reads its value from the active row, so without an active row, or
                    // with a non-data row such as a group-by row, nothing happens.
                    if (gridData.ActiveRow == null
                        || !gridData.ActiveRow.IsDataRow)
                        return;

                    // A column shown through a reference is filtered on its underlying data
                    // column, found via the presentation template; only when no such reference
                    // resolves is the clicked column itself looked up.
                    NavigatorColumn navigatorColumn = GetReferenceNavigatorColumn(column.Key)
                                                      ?? GetNavigatorColumn(column.Key);
                    if (navigatorColumn == null)
                        return;

                    // The value is read from the column the navigator column names, which for a
                    // reference is the data column rather than the clicked headline column.
                    var ugColumn = gridData.DisplayLayout.Bands[0].Columns[navigatorColumn.Name];

                    // Null values and DateTime columns use the displayed text, so a date is
                    // matched as the user sees it formatted; other types use the raw value's
                    // ToString. For example, a null cell gives its Text, and an empty result leads
                    // to the empty-value operator below.
                    String cellValue = gridData.ActiveRow.Cells[ugColumn].Value == null ||
                                       ugColumn.DataType == typeof (DateTime)
                        ? gridData.ActiveRow.Cells[ugColumn].Text
                        : gridData.ActiveRow.Cells[ugColumn].Value.ToString();

                    // An empty value picks an "empty" or "isnull" operator; a non-empty value
                    // picks an operator by the priority in TryGetWhereOperator.
                    OperationInfo where;
                    if (String.IsNullOrEmpty(cellValue))
                        TryGetEmptyWhereOperator(navigatorColumn, out where);
                    else
                        TryGetWhereOperator(navigatorColumn, false, out @where);

                    if (@where == null)
                        return;

                    // Only where conditions are cleared, on every non-hidden column, so the new
                    // filter replaces earlier filters; functions, sort, user lists and headline
                    // membership are kept.
                    ClearConditions(true, false, false, false, false);

                    // No value is added for an empty cell, since the empty or isnull operator
                    // takes none.
                    if (!String.IsNullOrEmpty(cellValue))
                        navigatorColumn.AddValue(cellValue);

                    // The values string is rebuilt after AddValue so the refreshed conditions show
                    // the new value together with the operator set next.
                    navigatorColumn.RefreshValuesString();

                    navigatorColumn.WhereOperator = @where;

                    RefreshConditions();
                    RefreshData();
                    break;
            }
        }

        /// <summary>
        /// Resolves the navigator column behind a reference column: headline column name, then the
        /// template header with that name, then the reference named by the header's ReferenceName,
        /// then that reference's DataColumn, which must exist in band 0. Any missing link returns
        /// null, as does a grid with no presentation entry or no references. An empty name throws
        /// ArgumentNullException.
        /// </summary>
        private NavigatorColumn GetReferenceNavigatorColumn(string referenceColumn)
        {
            if (string.IsNullOrEmpty(referenceColumn))
                throw new ArgumentNullException("referenceColumn");

            if (!presentationProvider.ControlCollection.ContainsKey(gridData)
                || !presentationProvider.ControlCollection[gridData].HasReferences)
                return null;

            // Ищем ссылку на справочник по заголовку колонки.
            HeaderType targetHeader = presentationProvider.ControlCollection[gridData]
                                                          .DefaultTemplate.Header
                                                          .FirstOrDefault(h => h.Name == referenceColumn);
            if (targetHeader == null)
                return null;

            ReferenceType targetReference = presentationProvider.ControlCollection[gridData]
                                                                .DefaultTemplate.Reference
                                                                .FirstOrDefault(r => r.Name == targetHeader.ReferenceName);
            if (targetReference == null
                || !gridData.DisplayLayout.Bands[
                            0].Columns.Exists(targetReference.DataColumn))
                return null;

            return GetNavigatorColumn(targetReference.DataColumn);
        }

        /// <summary>
        /// Resets chosen parts of the query state on every non-hidden navigator column. Each flag
        /// defaults to true, so a call with no arguments clears everything; hidden columns keep
        /// their settings.
        /// </summary>
        private void ClearConditions(bool where = true, bool functions = true, bool sort = true, bool userList = true, bool headline = true)
        {
            foreach (NavigatorColumn item in navigatorColumns
                .Where(c => !c.Hidden))
            {
                if (where)
                    item.ClearWhere();
                if (functions)
                    item.Function = null;
                // "none" is the sort order value used for an unsorted column.
                if (sort)
                    item.SortOrder = "none";
                if (userList)
                    item.ConnectedList = null;
                if (headline)
                    item.ShowInHeadline = false;
            }
            // List bindings and the headline key list are cleared once after the loop, because
            // they are held for the whole control rather than per column.
            if (userList)
                listInfoPanel.UnbindAll(false);
            if (headline)
                columnsInHeadline.Clear();
        }

        /// <summary>
        /// Handles the MouseEnterElement event of the filter_ ultraButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UIElementEventArgs"/> instance containing the event data.</param>
        private void headlineEditor_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            var txtEditor = sender as UltraTextEditor;
            if (txtEditor == null) return;

            // Only editor button elements get a tooltip; hovering the text area of the editor does
            // nothing here.
            var elButton = e.Element as EditorButtonUIElement;
            if (elButton == null) return;

            var tag = (txtEditor).Tag as String;
            // The same Tag lookup as the click handler, so the tooltip and the click resolve the
            // same column.
            if (String.IsNullOrEmpty(tag)
                || !gridData.DisplayLayout.Bands[0].Columns.Exists(tag))
                return;

            UltraGridColumn column = gridData.DisplayLayout.Bands[0].Columns[tag];

            EditorButton button = elButton.Button;
            String caption;
            String toolTip;
            switch (button.Key)
            {
                case "remove":
                    // The caption means "Hide".
                    caption = "Скрыть";
                    String columnHeader = column.Header.Caption;
                    // When the grid header has no caption, the caption of the presentation
                    // template header is used, or empty text if no header is found.
                    if (String.IsNullOrEmpty(columnHeader))
                    {
                        HeaderType sourceHeader;
                        columnHeader = TryGetPresentationHeader(tag, out sourceHeader)
                                           ? sourceHeader.Caption
                                           : String.Empty;
                    }
                    // The tooltip text carries markup tags (<b>, <i>, <p>, <br/>) that the tooltip
                    // renders as formatting.
                    toolTip = String.Format("Скрыть колонку <b>[{0}]</b> из заголовка окна просмотра.",
                                            columnHeader);
                    break;

                case "filter":
                    // A disabled filter button gets no tooltip, and the handler returns without
                    // hiding a tooltip already shown.
                    if (!((EditorButtonBase) button).Enabled)
                        return;
                    // Column resolution, row check and operator choice repeat those of the click
                    // handler, so the tooltip text states exactly the condition a click would
                    // apply.
                    NavigatorColumn navigatorColumn = GetReferenceNavigatorColumn(column.Key)
                                                      ?? GetNavigatorColumn(column.Key);
                    if (navigatorColumn == null)
                        return;

                    if (gridData.ActiveRow == null || !gridData.ActiveRow.IsDataRow)
                        return;

                    var ugColumn = gridData.DisplayLayout.Bands[0].Columns[navigatorColumn.Name];
                    String cellValue = gridData.ActiveRow.Cells[ugColumn].Value == null ||
                                       ugColumn.DataType == typeof (DateTime)
                        ? gridData.ActiveRow.Cells[ugColumn].Text
                        : gridData.ActiveRow.Cells[ugColumn].Value.ToString();

                    OperationInfo where;

                    if (String.IsNullOrEmpty(cellValue))
                        TryGetEmptyWhereOperator(navigatorColumn, out where);
                    else
                        TryGetWhereOperator(navigatorColumn, false, out @where);

                    // When no operator can be resolved no tooltip is shown, as a click would then
                    // do nothing.
                    if (@where == null)
                        return;

                    caption = "Применить условие";
                    // Arguments {0} and {4} wrap the condition in a paragraph, and the operator
                    // caption is lowercased to read inside the sentence. Example: description
                    // "Region", operator caption "Equals" and value "North" give "[Region] equals
                    // 'North'"; an empty value leaves out the quoted part.
                    toolTip = String.Format("Задать текущее значение в качестве условия и обновить данные.{0}" +
                                            "При обновлении данных будет использовано условие:<br/>" +
                                            "[<b>{1}</b>] <i>{2}</i>{3}{4}",
                                            "<p>",
                                            navigatorColumn.Description,
                                            @where.Caption.ToLower(),
                                            !String.IsNullOrEmpty(cellValue)
                                                ? " '" + cellValue + "'"
                                                : String.Empty,
                                            "</p>");
                    break;

                default:
                    // Any other button key is treated as leaving the element, so a tooltip from a
                    // previous button is hidden.
                    headlineEditor_MouseLeaveElement(sender, e);
                    return;
            }
            ShowToolTip(txtEditor, elButton.Rect, caption, toolTip, button.Appearance.Image,
                        ToolTipDisplayStyle.Office2007,
                        TooltipLocations.BottomLeft);
        }

        /// <summary>
        /// Handles the MouseLeaveElement event of the filter_ ultraButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UIElementEventArgs"/> instance containing the event data.</param>
        private void headlineEditor_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
            // Besides hiding the visible tooltip, the tooltip info registered for the editor is
            // disabled, so the tooltip manager stops showing it for this editor until something
            // enables it again.
            toolTipManager.HideToolTip();

            var editor = sender as UltraTextEditor;
            if (editor == null) return;
            UltraToolTipInfo tooltipInfo = toolTipManager.GetUltraToolTip(editor);
            tooltipInfo.Enabled = DefaultableBoolean.False;
        }

        /// <summary>
        /// Picks the operator for an empty value: "empty" first, then "isnull". When the column
        /// offers neither, it returns false and operationInfo stays OperationInfo.NoneOperation.
        /// </summary>
        private bool TryGetEmptyWhereOperator(NavigatorColumn navigatorColumn, out OperationInfo operationInfo)
        {
            operationInfo = OperationInfo.NoneOperation;
            if (navigatorColumn.Operators.ContainsKey("empty"))
            {
                operationInfo = navigatorColumn.Operators["empty"];
                return true;
            }
            if (navigatorColumn.Operators.ContainsKey("isnull"))
            {
                operationInfo = navigatorColumn.Operators["isnull"];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks an operator by fixed priority: eq-up, eq, start-up, start, then in-up, in. With
        /// multiValuesOnly true the single-value operators are skipped, so only in-up or in can
        /// come back. Example: a column offering "start" and "in" yields start when the flag is
        /// false and in when it is true. With no match it returns false and NoneOperation.
        /// </summary>
        private bool TryGetWhereOperator(NavigatorColumn navigatorColumn, bool multiValuesOnly, out OperationInfo operationInfo)
        {
            operationInfo = OperationInfo.NoneOperation;
            if (!multiValuesOnly)
            {
                if (navigatorColumn.Operators.ContainsKey("eq-up"))
                {
                    operationInfo = navigatorColumn.Operators["eq-up"];
                    return true;
                }
                if (navigatorColumn.Operators.ContainsKey("eq"))
                {
                    operationInfo = navigatorColumn.Operators["eq"];
                    return true;
                }
                if (navigatorColumn.Operators.ContainsKey("start-up"))
                {
                    operationInfo = navigatorColumn.Operators["start-up"];
                    return true;
                }
                if (navigatorColumn.Operators.ContainsKey("start"))
                {
                    operationInfo = navigatorColumn.Operators["start"];
                    return true;
                }
            }
            if (navigatorColumn.Operators.ContainsKey("in-up"))
            {
                operationInfo = navigatorColumn.Operators["in-up"];
                return true;
            }
            if (navigatorColumn.Operators.ContainsKey("in"))
            {
                operationInfo = navigatorColumn.Operators["in"];
                return true;
            }
            return false;
        }

        #endregion // Finishing event handlers of Presentation table.

        #region Methods

        /// <summary>
        /// A headline entry is a pair of controls keyed "lbl" plus the column name and "txt" plus
        /// the column name, and the editor's presence decides whether anything is removed. Example:
        /// column "Code" removes "lblCode" and "txtCode".
        /// </summary>
        private void RemoveFromHeadline(String columnName)
        {
            if (!tlpHeadline.Controls.ContainsKey("txt" + columnName))
                return;

            tlpHeadline.Controls.RemoveByKey("lbl" + columnName);
            tlpHeadline.Controls.RemoveByKey("txt" + columnName);

            if (columnsInHeadline.Contains(columnName))
                columnsInHeadline.Remove(columnName);

            NavigatorColumn navigatorColumn = GetNavigatorColumn(columnName);
            if (navigatorColumn == null)
                return;

            // The navigator column's flag is cleared too, and the conditions grid is redrawn, so
            // the headline state shown there matches the removed controls.
            navigatorColumn.ShowInHeadline = false;
            gridConditions.Refresh();
        }

        /// <summary>
        /// Shows a message through the IUcMessageService taken from the given provider, and only
        /// when ShowPopupMessage is set; otherwise the message is silently dropped.
        /// </summary>
        private void PopulateMessage(IServiceProvider serviceProvider, String caption, String text, MessageCategory category)
        {
            if (!ShowPopupMessage)
                return;

            var ctx = new MessageInfoContext(caption, text)
                          {
                              DisplayMode = MessageDisplayMode.Custom,
                              Category = category
                          };

            var service = (IUcMessageService)serviceProvider.GetService(typeof(IUcMessageService));
            (service).Show(ctx);
        }

        /// <summary>
        /// Exports the grid rows chosen by dataRange into a temp spreadsheet file and opens it.
        /// Nothing happens when no columns are set for export or the grid has no rows.
        /// </summary>
        private void ExportInternal(String worksheetName, String format, DataExportRange dataRange)
        {
            if (String.IsNullOrEmpty(worksheetName))
                throw new ArgumentNullException("worksheetName");

            if (String.IsNullOrEmpty(worksheetName))
                throw new ArgumentNullException("format");

            if (exportedColumns.Count == 0 || gridData.Rows.Count == 0)
                return;

            // A sheet name matching InvalidListNameSymbols is reported to the user as an error
            // message, not thrown, and the export stops.
            if (Regex.IsMatch(worksheetName, InvalidListNameSymbols))
            {
                const string errorMsgHeader = "Экспорт данных";
                const string errorMsg = @"Имя листа не должно содержать следующих символов \ / : ? * [ ]. Измените имя листа и повторите попытку.";
                PopulateMessage(Settings.ServiceProvider, errorMsgHeader, errorMsg, MessageCategory.Error);
            }
            else
            {
                // Subscribers receive the exported column collection itself, not a copy, together
                // with the format and sheet name, and can cancel the export.
                if (BeforeDataExport != null)
                {
                    var coll = exportedColumns;
                    var eArgs = new BeforeDataExportEventArgs(coll, format, worksheetName);

                    BeforeDataExport(this, eArgs);

                    if (eArgs.Cancel)
                        return;
                }

                try
                {
                    DataExporter exporter;
                    // The format is compared case-insensitively with the Excel and ODF constants;
                    // any other value reports an unsupported format and stops before any temp file
                    // is created.
                    if (string.Equals(format, SupportedDataExportFormats.Excel, StringComparison.OrdinalIgnoreCase))
                    {
                        exporter = new ExcelDataExporter(CancellationToken.None);
                    }
                    else if (string.Equals(format, SupportedDataExportFormats.ODF, StringComparison.OrdinalIgnoreCase))
                    {
                        exporter = new OdsDataExporter(CancellationToken.None);
                    }
                    else
                    {
                        PopulateMessage(Settings.ServiceProvider, "Экспорт данных", "Указанный формат экспорта данных [" + format + "] не поддерживается.", MessageCategory.Error);
                        return;
                    }

                    // GetTempFileName creates an empty file; the path then gets the exporter's
                    // FileExtension. Both paths go into tempFiles, the first because it already
                    // exists on disk and the second because the export writes to it.
                    var destinationTempFilePath = Path.GetTempFileName();
                    tempFiles.Add(destinationTempFilePath);
                    destinationTempFilePath = Path.ChangeExtension(destinationTempFilePath, exporter.FileExtension);
                    tempFiles.Add(destinationTempFilePath);

                    DataTable dataTable;
                    ColumnExporterCollection columnExporters;

                    // The grid yields a DataTable for the chosen range plus the per-column
                    // exporters that control how each column is written.
                    GetDataFromGrid(dataRange, out dataTable, out columnExporters);

                    // The audit is written before the file is exported and opened, using the row
                    // count of the extracted table; failures inside auditing are caught there and
                    // do not stop the export.
                    WriteExportSecurityAuditEntry(columnExporters, format, dataRange, dataTable.Rows.Count, worksheetName);

                    var dataReader = dataTable.CreateDataReader();

                    exporter.Export(destinationTempFilePath, dataReader,
                                                     columnExporters,
                                                     worksheetName);
                    // Process.Start opens the file with the application associated with its
                    // extension; DataExported is raised only after that call returns.
                    Process.Start(destinationTempFilePath);
                    if (DataExported != null)
                        DataExported(this, new DataExportEventArgs(format, worksheetName));
                }
                catch (Exception e)
                {
                    // Any exception from extraction, export or opening is shown as an error
                    // message with its text, and DataExported is not raised.
                    PopulateMessage(Settings.ServiceProvider, "Экспорт данных", "Произошла ошибка при экспорте данных: " + e.Message, MessageCategory.Error);
                }
            }
        }

        /// <summary>
        /// Records the export in two places: a profiling entry, written in the finally block on
        /// every path, and a security audit entry, written only when the entry's ShouldWrite is
        /// true. Exceptions are caught and stored in the profiling entry as an error, so they never
        /// reach the caller.
        /// </summary>
        private void WriteExportSecurityAuditEntry(ColumnExporterCollection columnExporters, String format, DataExportRange dataRange,
                                                   Int32 rowsCount, String worksheetName)
        {
            var instrumentationService = (IInstrumentationService)Settings.ServiceProvider.GetService(typeof(IInstrumentationService));
            var profilingEntry = ProfilingEntryHelper.SetMessage(
                                                instrumentationService.CreateProfilingEntry(TraceEventType.Information,
                                                                                            4,
                                                                                            Profiling.MadeMessageType("Csc-Abs-Nav", "ExportAudit")),
                                                "Аудит экспорта данных из навигатора");

            // Query template address and sites are added before the try block, so they are in the
            // profiling entry even when the rest of the method fails.
            ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "QueryTemplateAddress", Settings.QueryTemplateAddress);
            ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Sites", Settings.Sites);
            try
            {
                var presentationTemplate = GetPresentationTemplate();
                if (presentationTemplate != null && presentationTemplate.Reference.Count > 0)
                {
                    for (Int32 i = 0; i < presentationTemplate.Reference.Count; i++)
                    {
                        var reference = presentationTemplate.Reference[i];
                        Guid referenceEntryId;

                        // ReferenceAuditEntries maps a reference address to the audit entry of
                        // that reference; blank Sites are shown as "<default>" and a missing entry
                        // id as "<not found>".
                        ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Reference",
                                                               new
                                                                   {
                                                                       reference.Name,
                                                                       reference.ReferenceAddress,
                                                                       reference.DataColumn,
                                                                       reference.ReferenceColumn,
                                                                       Sites = String.IsNullOrWhiteSpace(reference.Sites) ? "<default>" : reference.Sites,
                                                                       ProfilingEntryId = presentationProvider.ReferenceAuditEntries.TryGetValue(
                                                                                                                                                 reference.ReferenceAddress,
                                                                                                                                                 out referenceEntryId)
                                                                                              ? referenceEntryId.ToString()
                                                                                              : "<not found>"
                                                                   });
                    }
                }

                ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Format", format);
                ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "ExportRowRange", dataRange);
                ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "RowsCount", rowsCount);
                ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "WorksheetName", worksheetName);
                ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "RelatedQueryAuditId", queryAuditEntry);

                // The capacity counts five fixed attributes plus one per exported column;
                // telemetry columns skipped below leave some of it unused.
                var attributes =
                    new List<SecurityAuditAttribute>(columnExporters.Count + 5)
                        {
                            new SecurityAuditAttribute(SecurityAuditParameterType.String, "Format"),
                            new SecurityAuditAttribute(SecurityAuditParameterType.String, "ExportRowRange"),
                            new SecurityAuditAttribute(SecurityAuditParameterType.String, "RowsCount"),
                            new SecurityAuditAttribute(SecurityAuditParameterType.String, "WorksheetName"),
                            new SecurityAuditAttribute(SecurityAuditParameterType.String, "UserFilters")
                        };

                for (int i = 0; i < columnExporters.Count; i++)
                {
                    var item = columnExporters[i];
                    var columnName = item.ColumnName;
                    // Columns whose name starts with "telemetry#trcid#", in any case, get no audit
                    // attribute, so their values are never recorded in the entry.
                    if (columnName.StartsWith("telemetry#trcid#", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    attributes.Add(new SecurityAuditAttribute(SecurityAuditParameterType.String, columnName));
                }

                var entry = SecurityAuditService.CreateEntry<NavigatorControl>(Settings.ServiceProvider, GetExportAuditActivity(), Settings.QueryTemplateAddress.AbsoluteUri);

                // Links this export to the query's audit entry and to each reference audit entry,
                // skipping empty ids.
                if (queryAuditEntry != Guid.Empty)
                    entry.AddRelatedAuditEntryId(queryAuditEntry);

                foreach (var referenceEntryId in presentationProvider.ReferenceAuditEntries)
                {
                    if (referenceEntryId.Value != Guid.Empty)
                        entry.AddRelatedAuditEntryId(referenceEntryId.Value);
                }

                // When the audit is off, only the attribute names are added to the profiling
                // entry, and only if its level conditions at level 4 hold; the finally block still
                // writes the profiling entry.
                if (!entry.ShouldWrite)
                {
                    if (ProfilingEntryHelper.SuitLevelConditions(profilingEntry, 4, 0))
                    {
                        ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Attributes",
                                                               new
                                                                   {
                                                                       Items = attributes.Select(item => item.Name)
                                                                   });
                        ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Warning", "Сбор данных по событию экспорта выключен.");
                    }

                    return; // Если аудит отключен, то ничего не собираем кроме результатов ProfilingEntry
                }

                // DeclareAttributes returns settings keyed by attribute name; only attributes
                // present there get a value, so each TryGetValue below may skip its attribute.
                var attributeSettings = entry.DeclareAttributes(attributes);
                var attributeValues = new Dictionary<String, Object>(attributes.Count);

                ISecurityAuditAttributeSettings attrSettings;
                if (attributeSettings.TryGetValue("Format", out attrSettings))
                {
                    entry.AddAttributeValue(attrSettings, format);
                    attributeValues.Add(attrSettings.AuditAttribute, format);
                }
                if (attributeSettings.TryGetValue("ExportRowRange", out attrSettings))
                {
                    entry.AddAttributeValue(attrSettings, dataRange);
                    attributeValues.Add(attrSettings.AuditAttribute, dataRange);
                }
                if (attributeSettings.TryGetValue("RowsCount", out attrSettings))
                {
                    entry.AddAttributeValue(attrSettings, rowsCount);
                    attributeValues.Add(attrSettings.AuditAttribute, rowsCount);
                }
                if (attributeSettings.TryGetValue("WorksheetName", out attrSettings))
                {
                    entry.AddAttributeValue(attrSettings, worksheetName);
                    attributeValues.Add(attrSettings.AuditAttribute, worksheetName);
                }
                // The UserFilters value is a flat list that alternates a column key with the text
                // of one condition. Example: column "Name" with two conditions adds "Name", first
                // condition, "Name", second condition.
                if (attributeSettings.TryGetValue("UserFilters", out attrSettings))
                {
                    var filterEntries = new List<String>();
                    foreach (ColumnFilter filter in gridData.DisplayLayout.Bands[0].ColumnFilters)
                    {
                        if (filter.FilterConditions.Count > 0)
                        {
                            for (int i = 0; i < filter.FilterConditions.Count; i++)
                            {
                                FilterCondition condition = filter.FilterConditions[i];
                                filterEntries.Add(filter.Key);
                                filterEntries.Add(String.Format("{0}", condition));
                            }
                        }
                    }

                    entry.AddAttributeValue(attrSettings, filterEntries);
                    attributeValues.Add(attrSettings.AuditAttribute, filterEntries);
                }
                // Each exported column's value is a list that starts with its header, adds the
                // reference name for a reference column with a template header, and adds the
                // connected list's address and name when its navigator column has one.
                for (int i = 0; i < columnExporters.Count; i++)
                {
                    var columnExporter = columnExporters[i];
                    var columnName = columnExporter.ColumnName;

                    if (attributeSettings.TryGetValue(columnName, out attrSettings))
                    {
                        var columnInfo = new List<String> { columnExporter.Header };
                        if (columnExporter.IsReference && presentationTemplate != null)
                        {
                            var header = presentationTemplate.Header.FirstOrDefault(item => item.Name == columnName);
                            if (header != null && !String.IsNullOrWhiteSpace(header.ReferenceName))
                            {
                                columnInfo.Add("reference=[" + header.ReferenceName + "]");
                            }
                        }

                        // Reference columns resolve to the navigator column of their underlying
                        // data column; an empty column name makes GetReferenceNavigatorColumn
                        // throw, which the catch below records.
                        var navigatorColumn = columnExporter.IsReference
                                                  ? GetReferenceNavigatorColumn(columnName)
                                                  : GetNavigatorColumn(columnName);

                        if (navigatorColumn != null && navigatorColumn.ConnectedList != null)
                        {
                            columnInfo.Add(String.Format("listAddress=[{0}]", navigatorColumn.ConnectedList.TemplateInfo.QueryTemplateAddress));
                            columnInfo.Add("listName=[" + ((navigatorColumn.ConnectedList).Name) + "]");
                        }

                        entry.AddAttributeValue(attrSettings, columnInfo);
                        attributeValues.Add(attrSettings.AuditAttribute, columnInfo);
                    }
                }

                // The entry is written only after every attribute value is added; the values and
                // the entry also go into the profiling entry when its level conditions hold.
                entry.Write(true);
                if (ProfilingEntryHelper.SuitLevelConditions(profilingEntry, 4, 0))
                {
                    ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Attributes", new { Items = attributeValues });
                    ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Entry", new { Entry = entry });
                }
            }
            catch (Exception exception)
            {
                // On failure the profiling entry becomes an error carrying the exception, and the
                // audit entry may be left unwritten.
                profilingEntry.ChangeEventType(TraceEventType.Error);
                ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Error", exception);
            }
            finally
            {
                // Runs after every path, including the early return when the audit is off, so each
                // export attempt leaves a profiling record.
                instrumentationService.Write(profilingEntry);
            }
        }

        #endregion // Methods
    }
}
