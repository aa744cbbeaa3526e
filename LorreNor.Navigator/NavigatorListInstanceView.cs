/*
 * Shows the rows of one user list in a grid. Initialize sends one composite order that runs the
 * list's query template with the list id as a parameter and, beside it, fetches a presentation
 * template: either the one given or the composer's default for that query. BeginExecuteOrder
 * starts the order, and the controller later calls OnOrderExecuted or OnOrderError. On success the
 * query result becomes the grid's data source. Grid columns named in the presentation headers take
 * their captions and tooltips, all other columns are hidden, and the status label shows the row
 * count. ListId must be set before Initialize, which copies it into the query parameters.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using LorreNor.Shared;
using LorreNor.Templates;
using LorreNor.Templates.Query;
using LorreNor.Templates.Types;
using LorreNor.Validation;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Немодальное окно просмотра содержимого пользовательского списка: выполняет шаблон запроса
    /// списка с параметром ListId и показывает строки в таблице, с заголовками из шаблона
    /// представления.
    /// </summary>
    internal sealed class NavigatorListInstanceView : Form
    {
        /// <summary>
        /// Parameter name under which the list id reaches the query template.
        /// </summary>
        public const string ListIdParameterName = "ListId";

        private readonly UltraGrid grid;
        private readonly Label lblStatus;
        private readonly TemplatesController templatesController;

        public NavigatorListInstanceView()
        {
            this.grid = new UltraGrid { Dock = DockStyle.Fill };
            this.lblStatus = new Label { Dock = DockStyle.Bottom, Height = 20, Text = "Загрузка данных..." };
            this.templatesController = new TemplatesController();
            this.Controls.Add(this.grid);
            this.Controls.Add(this.lblStatus);
            this.Size = new Size(640, 480);
            this.StartPosition = FormStartPosition.CenterParent;
            // The form owns the controller and disposes it when the form itself is disposed.
            this.Disposed += (s, e) => this.templatesController.Dispose();
        }

        /// <summary>
        /// Read once, by Initialize; changing it later does not run the query again.
        /// </summary>
        public long ListId { get; set; }

        /// <summary>
        /// Only serviceProvider and queryTemplateAddress are required; a null
        /// presentationTemplateAddress asks the navigator composer for the query's default
        /// presentation template instead.
        /// </summary>
        public void Initialize(IServiceProvider serviceProvider, Uri queryTemplateAddress, Uri presentationTemplateAddress, string communicationContextName)
        {
            if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
            if (queryTemplateAddress == null) throw new ArgumentNullException("queryTemplateAddress");

            var parameters = new DataContextHelper(new DataContext("NavigatorListInstanceView", null, false));
            // The parameter context holds only ListId, typed as long.
            parameters.Add<long>(ListIdParameterName, this.ListId);
            var queryContext = new QuerySimpleExecutionContext(queryTemplateAddress.OriginalString, null, new string[0], parameters, false);

            // Required is false on either request, and OnOrderExecuted checks the request's
            // Success itself, so the data is still shown without captions when the presentation
            // request fails.
            TemplateEngineOrderItem presentationRequest = presentationTemplateAddress != null
                ? (TemplateEngineOrderItem)new OpenTemplateOrderItem(presentationTemplateAddress) { Required = false }
                : new NavigatorGetDefaultPresentationTemplateOrderItem(queryTemplateAddress) { Required = false };
            // Item order matters: OnOrderExecuted reads the query from Orders[0] and the
            // presentation request from Orders[1].
            var order = new TemplateEngineCompositeOrder("ViewList", new ExecuteQueryTemplateOrderItem(queryContext), presentationRequest)
                            {
                                ExecutedAction = this.OnOrderExecuted,
                                ExecuteErrorAction = this.OnOrderError
                            };
            IValidationResult validationResult = this.templatesController.CreateValidationResult(serviceProvider);
            this.templatesController.BeginExecuteOrder(serviceProvider, validationResult, communicationContextName, order);
        }

        private void OnOrderExecuted(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult)
        {
            var query = (ExecuteQueryTemplateOrderItem)order.Orders[0];
            // A failed or empty query leaves the grid untouched and only reports on the status
            // label.
            if (!query.Success || query.Result == null)
            {
                this.lblStatus.Text = "Не удалось получить содержимое списка.";
                return;
            }
            this.grid.DataSource = query.Result;

            TemplateEngineOrderItem presentationOrder = order.Orders[1];
            // The container comes from whichever of the two request types was sent; it is null
            // when that request did not succeed.
            ITemplateContainerType container = presentationOrder.Success
                ? (presentationOrder as OpenTemplateOrderItem)?.TemplateContainer ?? (presentationOrder as NavigatorGetDefaultPresentationTemplateOrderItem)?.TemplateContainer
                : null;
            var presentation = container as PresentationTemplateContainerType;
            // Prefers the container's current template and falls back to its first presentation
            // template.
            PresentationTemplateType template = presentation == null ? null
                : presentation.CurrentTemplate as PresentationTemplateType ?? presentation.PresentationTemplate.FirstOrDefault();
            if (template != null && this.grid.DisplayLayout.Bands.Count > 0)
            {
                foreach (UltraGridColumn column in this.grid.DisplayLayout.Bands[0].Columns)
                {
                    // Header names match grid column keys ignoring case. A matched header with an
                    // empty caption keeps the grid's own caption, but its tooltip is set even when
                    // empty.
                    HeaderType header = template.Header.FirstOrDefault(h => string.Equals(h.Name, column.Key, StringComparison.OrdinalIgnoreCase));
                    column.Hidden = header == null;
                    if (header == null) continue;
                    if (!string.IsNullOrEmpty(header.Caption)) column.Header.Caption = header.Caption;
                    column.Header.ToolTipText = header.TooltipText;
                }
            }
            // A result marked Bounded gets a "more than" prefix before the count; for example, 500
            // rows with Bounded set read as "more than 500".
            this.lblStatus.Text = string.Concat("Всего записей: ", query.Bounded ? "более " : string.Empty, query.Result.Rows.Count);
        }

        private void OnOrderError(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult, Exception e)
        {
            // Only the exception message is shown; any data already in the grid stays.
            this.lblStatus.Text = "Ошибка загрузки содержимого списка: " + e.Message;
        }
    }
}
