/*
 * Shows one navigator list as a row with its name, record count and dates, and lets the user bind
 * the list to the owner's binding columns and run add, delete, recreate, clear and drop commands
 * on it. Binding state lives in bindedColumns: Bind first unbinds the same column from every other
 * control in owner.ListControlCollection, and each change refreshes the pin image and tooltip and
 * can raise owner.PerformBoundStatusChanged. Hovering the panel or its children calls SelectItem,
 * which hands the owner's single selection to this row and shows its buttons. Commands are wrapped
 * in a TemplateEngineCompositeOrder and started with templatesController.BeginExecuteOrder, and
 * the callbacks write the results back into ListInfo and the labels. The values to send come from
 * owner.BindingValues, keyed by this list's template address.
 */
using LorreNor.Templates;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Validation;
using LorreNor.Navigator.Properties;
using Infragistics.Win;
using Infragistics.Win.Misc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LorreNor.Navigator
{
    internal partial class NavigatorListInfoControl: UserControl
    {
        /// <summary>
        /// Panel that holds the binding columns, the bound values, the selected row and the service
        /// provider; every binding change and command goes through it.
        /// </summary>
        private readonly NavigatorListInfoPanel owner;
        /// <summary>
        /// Each row gets its own controller, and its IsBusy flag gates the commands and their menu
        /// items.
        /// </summary>
        private readonly TemplatesController templatesController;
        /// <summary>
        /// Swapped with standardAppearance by SelectItem and LeaveItem; both are built in
        /// CreateControlAppearances.
        /// </summary>
        private Infragistics.Win.Appearance hoverAppearance;
        private Infragistics.Win.Appearance standardAppearance;
        /// <summary>
        /// Names of the owner's binding columns this row is bound to. A name is never added twice,
        /// because Bind returns early when it is already present.
        /// </summary>
        private readonly List<string> bindedColumns;

        /// <summary>
        /// Both arguments are checked before InitializeComponent, so a null argument throws before
        /// any child control is created.
        /// </summary>
        internal NavigatorListInfoControl(NavigatorListInfo listInfo, NavigatorListInfoPanel owner)
        {
            if (listInfo == null) throw new ArgumentNullException("listInfo");
            if (owner == null) throw new ArgumentNullException("owner");
            InitializeComponent();
            // Lets the row itself take focus.
            SetStyle(ControlStyles.Selectable, true);

            templatesController = new TemplatesController();
            //контроллер не локалить - для него не нужно устанавливать окружение (в таком случае обращения к контроллеру и перехват событий будут проходит в разных  окружениях)

            btnAdd.Appearance.Image = Resources.imgPlus_16_1;
            // Each button has a plain image and a separate hot-track image that shows while the
            // cursor is over it.
            btnAdd.HotTrackAppearance.Image = Resources.imgPlus_16;
            btnRemove.Appearance.Image = Resources.imgMinus_16_1;
            btnRemove.HotTrackAppearance.Image = Resources.imgMinus_16;
            btnOptions.Appearance.Image = Resources.imgArrow_16_5;
            lblName.Appearance.Image = Resources.imgPinOff;
            lblName.Cursor = Cursors.Hand;
            // EnterEventHandler is also attached to lblName.Click in SubscribeEnterEvent, so a
            // click on the name runs this handler first and then that one.
            lblName.Click += lblName_Click;

            btnAdd.Tag = NavigatorListValuesManagementCommands.AddValues;
            btnAdd.Click += btnAdd_Click;
            btnRemove.Tag = NavigatorListValuesManagementCommands.DeleteValues;
            btnRemove.Click += btnRemove_Click;
            this.owner = owner;
            CreateControlAppearances();
            SetClientEvents();
            SubscribeEnterEvent();
            // Replaces the gradient appearance the designer set on backPanel, so a new row starts
            // in the unselected look.
            backPanel.Appearance = standardAppearance;
            ListInfo = listInfo;
            PopulateListInfo();
            // Created last; nothing called above reads it, but RefreshBindingStatus would fail if
            // it ran before this line.
            bindedColumns = new List<string>();
        }

        public NavigatorListInfo ListInfo { get; private set; }

        /// <summary>
        /// Отключить контрол от колонок (возможно с выдачей события).
        /// </summary>
        /// <param name="raiseEvent">Выдать ли событие о том, что подключение изменилось.</param>
        public void UnbindAll(bool raiseEvent)
        {
            bindedColumns.Clear();
            RefreshBindingStatus();
            // Raises one event with an empty column name, not one event for each column that was
            // bound.
            if (raiseEvent) owner.PerformBoundStatusChanged(new ListBindingEventArgs(ListInfo, string.Empty, false));
        }

        /// <summary>
        /// Подключен ли контрол к колонке с указанным именем.
        /// </summary>
        /// <param name="columnName">Имя колонки.</param>
        public bool IsColumnBinded(string columnName)
        {
            // Exact, case-sensitive match through List.Contains.
            return bindedColumns.Contains(columnName);
        }

        /// <summary>
        /// Отключить контрол от колонки с указанным именем (возможно с выдачей события).
        /// </summary>
        /// <param name="columnName">Имя колонки вызова списка.</param>
        /// <param name="raiseEvent">Выдать ли событие о том, что подключение изменилось.</param>
        public void Unbind(string columnName, bool raiseEvent)
        {
            // A null or empty name throws; a name that is not bound returns quietly, before the
            // check that the owner knows the column.
            if (string.IsNullOrEmpty(columnName)) throw new ArgumentNullException("columnName");
            if (!bindedColumns.Contains(columnName)) return;
            if (!owner.BindingColumns.Exists(c => c.Name == columnName)) throw new InvalidOperationException("Родительская коллекция не содержит колонку с именем [" + columnName + "]");

            bindedColumns.Remove(columnName);
            RefreshBindingStatus();
            if (raiseEvent) owner.PerformBoundStatusChanged(new ListBindingEventArgs(ListInfo, columnName, false));
        }

        /// <summary>
        /// Подключить контрол к колонке с указанным именем (возможно с выдачей события).
        /// </summary>
        /// <param name="columnName">Имя колонки вызова списка.</param>
        /// <param name="raiseEvent">Выдать ли событие о том, что подключение изменилось.</param>
        public void Bind(string columnName, bool raiseEvent)
        {
            if (string.IsNullOrEmpty(columnName)) throw new ArgumentNullException("columnName");
            if (bindedColumns.Contains(columnName)) return;
            // The column must be one of owner.BindingColumns; otherwise InvalidOperationException
            // is thrown and nothing changes.
            if (!owner.BindingColumns.Exists(c => c.Name == columnName)) throw new InvalidOperationException("Родительская коллекция не содержит колонку с именем [" + columnName + "]");

            // This row is not bound to the column (checked above), so the loop only visits other
            // rows. Unbinding them first keeps each column bound to at most one row, and each of
            // them raises its own unbind event when raiseEvent is true.
            foreach (NavigatorListInfoControl list in owner.ListControlCollection.Where(c => c.IsColumnBinded(columnName)))
                list.Unbind(columnName, raiseEvent);

            bindedColumns.Add(columnName);
            RefreshBindingStatus();
            // The bind event is raised after any unbind events from the loop above.
            if (raiseEvent) owner.PerformBoundStatusChanged(new ListBindingEventArgs(ListInfo, columnName, true));
        }

        /// <summary>
        /// Обновить статус подключения.
        /// </summary>
        public void RefreshBindingStatus()
        {
            string curTooltip;
            // Candidate columns are the owner's binding columns whose ListTemplate equals this
            // list's template address. The checks run in order: no candidates, then an empty list,
            // then not bound, then bound. Only the last shows the pinned image. Example: two
            // candidates with one bound gives a tooltip naming that column and offering to unbind
            // or bind to another.
            var list = owner.BindingColumns.Where(c => c.ListTemplate == ListInfo.TemplateInfo.TemplateAddress).ToList();

            if (list.Count == 0)
            {
                lblName.Appearance.Image = Resources.imgPinOff;
                toolTipInfo.SetToolTip(lblName, "Невозможно подключить данный список");
            }
            else if (ListInfo.Count == 0)
            {
                lblName.Appearance.Image = Resources.imgPinOff;
                toolTipInfo.SetToolTip(lblName, "Список пуст. Невозможно подключить данный список");
            }
            else if (bindedColumns.Count == 0)
            {
                curTooltip = "Список не подключен.\n" +
                            (list.Count == 1
                                ? "Нажмите чтобы подключить список к колонке [" + list[0].Description + "]"
                                : "Нажмите чтобы подключить список");
                lblName.Appearance.Image = Resources.imgPinOff;
                toolTipInfo.SetToolTip(lblName, curTooltip);
            }
            else
            {
                // Descriptions follow the order of owner.BindingColumns, not the order in which
                // the columns were bound.
                curTooltip = "Список подключен к колонкам: " +
                             string.Join("; ", owner.BindingColumns
                                                .Where(c => bindedColumns.Contains(c.Name))
                                                .Select(c => "[" + c.Description + "]").ToArray()) + "\n" +
                             (list.Count == 1 ? "Нажмите чтобы отключить список" : "Нажмите чтобы отключить или подключить список к другой колонке");
                lblName.Appearance.Image = Resources.imgPinOn;
                toolTipInfo.SetToolTip(lblName, curTooltip);
            }
        }

        internal void SelectItem()
        {
            // Button tooltips are rebuilt on every call, even when this row is already selected,
            // so they follow changes in owner.BindingValues.
            var curCount = GetCurrentValuesCount();
            toolTipInfo.SetToolTip(btnAdd, "Добавить в этот список " + GetValuesString(curCount));
            toolTipInfo.SetToolTip(btnRemove, "Удалить из этого списка " + GetValuesString(curCount));

            if (owner.SelectedItem == this) return;
            // The previous row's LeaveItem clears owner.SelectedItem; it is set to this row again
            // at the end.
            if (owner.SelectedItem != null)
                owner.SelectedItem.LeaveItem();
            backPanel.Appearance = hoverAppearance;
            backPanel.BorderStyle = UIElementBorderStyle.Etched;
            ShowButtons(true);
            owner.SelectedItem = this;
        }

        /// <summary>
        /// Resets the look, hides the buttons and clears owner.SelectedItem.
        /// </summary>
        internal void LeaveItem()
        {
            backPanel.Appearance = standardAppearance;
            backPanel.BorderStyle = UIElementBorderStyle.None;
            ShowButtons(false);
            owner.SelectedItem = null;
        }


        private void lblName_Click(object sender, EventArgs e)
        {
            // An empty list, or one with no candidate columns, ignores the click;
            // RefreshBindingStatus shows the matching tooltip for these cases.
            if (ListInfo.Count == 0) return;
            
            var list = owner.BindingColumns.Where(c => c.ListTemplate == ListInfo.TemplateInfo.TemplateAddress).ToList();
            if (list.Count == 0) return;

            // With exactly one candidate column, a click toggles its binding directly and no menu
            // is shown.
            if(list.Count == 1)
            {
                if (bindedColumns.Contains(list[0].Name))
                    Unbind(list[0].Name, true);
                else
                    Bind(list[0].Name, true);
            }
            else
            {
                //показать контекстное меню
                var menu = new ContextMenuStrip();
                foreach (var column in list.Where(c => IsColumnBinded(c.Name)))
                {
                    // Each menu item carries the column name in its Name and the action in its
                    // Tag, false meaning unbind; BindingMenuItemClick reads both.
                    var item = new ToolStripMenuItem("Отключить от колонки [" + column.Description + "]", Resources.imgPinOff, BindingMenuItemClick, column.Name) { Tag = false };
                    menu.Items.Add(item);
                }

                // Starts true when there are no unbind items, so a separator is added only between
                // the two groups. Example: one bound and two unbound columns give an unbind item,
                // a separator and two bind items.
                var isNeedSeparator = menu.Items.Count == 0;
                foreach (var column in list.Where(c => !IsColumnBinded(c.Name)))
                {
                    if(!isNeedSeparator){menu.Items.Add(new ToolStripSeparator());isNeedSeparator = true;}
                    var item = new ToolStripMenuItem("Подключить к колонке [" + column.Description + "]", Resources.imgPinOn, BindingMenuItemClick, column.Name) { Tag = true };
                    menu.Items.Add(item);
                }

                // Opens just below the name label, in the label's coordinates.
                menu.Show(lblName, 
                    new Point(lblName.Bounds.Left, lblName.Bounds.Bottom));
            }

        }

        private void BindingMenuItemClick(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if(item == null || item.Tag == null)
                return;

            // Tag true binds and false unbinds the column named by item.Name, each raising the
            // status event.
            var isBind = (bool)item.Tag;
            if (isBind) Bind(item.Name, true);
            else Unbind(item.Name, true);
        }

        /// <summary>
        /// Focus entering, or a click on, any part of the row is routed to one handler.
        /// </summary>
        private void SubscribeEnterEvent()
        {
            btnOptions.Enter += EnterEventHandler;
            btnRemove.Enter += EnterEventHandler;
            btnAdd.Enter += EnterEventHandler;
            lblInfo.Enter += EnterEventHandler;
            lblCount.Enter += EnterEventHandler;
            lblName.Enter += EnterEventHandler;
            backPanel.Enter += EnterEventHandler;

            lblInfo.Click += EnterEventHandler;
            lblCount.Click += EnterEventHandler;
            lblName.Click += EnterEventHandler;
            backPanel.Click += EnterEventHandler;
            infoPanel.Click += EnterEventHandler;
        }

        private void EnterEventHandler(object sender, EventArgs e)
        {
            // Tells the owner that its list area was entered, with the owner as sender, then moves
            // focus to lblInfo.
            if (owner != null) owner.tabLists_Enter(owner, e);
            lblInfo.Select();
        }

        private void CreateControlAppearances()
        {
            standardAppearance = new Infragistics.Win.Appearance {BackColor = SystemColors.Window};
            // Same settings as the designer's backPanel appearance except for the border color.
            hoverAppearance = new Infragistics.Win.Appearance
                {
                    BackColor = SystemColors.Window,
                    BackColor2 = Color.PaleTurquoise,
                    BackColorAlpha = Alpha.Opaque,
                    BackGradientStyle = GradientStyle.Horizontal,
                    AlphaLevel = 150,
                    BorderColor = Color.LightBlue
                };
        }

        private void SetClientEvents()
        {
            // Only direct children of the client area are listed here: infoPanel, the three
            // buttons and lblInfo.
            foreach (Control control in backPanel.ClientArea.Controls)
            {
                control.MouseEnter += backPanel_MouseEnterClient;
                control.MouseLeave += backPanel_MouseLeaveClient;
            }
            // lblName and lblCount sit inside infoPanel, so the loop above does not reach them and
            // they are wired by hand.
            lblName.MouseEnter += backPanel_MouseEnterClient;
            lblName.MouseLeave += backPanel_MouseLeaveClient;
            lblCount.MouseEnter += backPanel_MouseEnterClient;
            lblCount.MouseLeave += backPanel_MouseLeaveClient;
        }

        private void PopulateListInfo()
        {
            lblName.Text = ListInfo.Name;
            lblCount.Text = string.Format("Записей: {0}", ListInfo.Count);
            // Dates use their default string form.
            lblInfo.Text = string.Format("создан {0}; изменен {1}; использован {2}", ListInfo.CreationDate, ListInfo.ChangeDate, ListInfo.LastAccessTime);
        }

        private void backPanel_MouseEnterClient(object sender, EventArgs e)
        {
            SelectItem();
        }

        private void backPanel_MouseLeaveClient(object sender, EventArgs e)
        {
            // MouseLeave also fires when the cursor moves from the panel onto a child, so the row
            // is left only when the cursor, converted to panel coordinates, is outside the client
            // area rectangle.
            var pp = backPanel.PointToClient(Cursor.Position);
            if (!backPanel.ClientArea.ClientRectangle.Contains(pp)) LeaveItem();
        }

        private void ShowButtons(bool value)
        {
            btnAdd.Visible = value;
            btnRemove.Visible = value;
            btnOptions.Visible = value;
            // Hiding needs no state checks; the enable rules below apply only when the buttons are
            // shown.
            if (!value) return;
            // Add needs an idle controller and at least one bound value; Remove also needs a
            // non-empty list.
            btnAdd.Enabled = !templatesController.IsBusy && GetCurrentValuesCount() > 0;
            btnRemove.Enabled = btnAdd.Enabled && ListInfo.Count > 0;
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            var menu = new ContextMenuStrip();
            var view = menu.Items.Add("Просмотр списка", null, ViewListCommand_Click);
            // Viewing needs a query template address and at least one record.
            view.Enabled = ListInfo.TemplateInfo.QueryTemplateAddress != null && ListInfo.Count > 0;
            menu.Items.Add(new ToolStripSeparator());
            var valCount = GetCurrentValuesCount();
            var add = menu.Items.Add("Добавить в этот список " + GetValuesString(valCount), Resources.imgPlus_16, ExecuteValuesManagementCommand_Click);
            add.Tag = NavigatorListValuesManagementCommands.AddValues;
            // Add, Delete and Recreate follow the same rules as the row buttons; Recreate is
            // enabled exactly when Delete is.
            add.Enabled = !templatesController.IsBusy && valCount > 0;
            var del = menu.Items.Add("Удалить из этого списка " + GetValuesString(valCount), Resources.imgMinus_16, ExecuteValuesManagementCommand_Click);
            del.Tag = NavigatorListValuesManagementCommands.DeleteValues;
            del.Enabled = add.Enabled && ListInfo.Count > 0;
            var recre = menu.Items.Add("Пересоздать этот список", Resources.imgRefresh_16_1, ExecuteValuesManagementCommand_Click);
            recre.ToolTipText = "Очистить список и добавить новые записи";
            recre.Tag = NavigatorListValuesManagementCommands.Recreate;
            recre.Enabled = del.Enabled;
            menu.Items.Add(new ToolStripSeparator());
            var clear = menu.Items.Add("Очистить этот список", Resources.imgClear_16, ExecuteValuesManagementCommand_Click);
            clear.Tag = NavigatorListValuesManagementCommands.Clear;
            // Clear needs no bound values, only an idle controller and a non-empty list; Drop only
            // needs an idle controller.
            clear.Enabled = !templatesController.IsBusy && ListInfo.Count > 0;
            var drop = menu.Items.Add("Удалить этот список", Resources.imgDelete_16, DropList_Click);
            drop.Enabled = !templatesController.IsBusy;

            // The button's location is in its parent's coordinates; one button height is added to
            // place the menu below it, and the point is converted with this control's
            // PointToScreen.
            var pp = btnOptions.Location;
            pp.Y += btnOptions.Height;
            menu.Show(PointToScreen(pp));
        }

        private long GetCurrentValuesCount()
        {
            // Returns 0 when the owner has no entry for the template address or the entry is null;
            // otherwise the array length.
            return owner.BindingValues.ContainsKey(ListInfo.TemplateInfo.TemplateAddress) 
                && owner.BindingValues[ListInfo.TemplateInfo.TemplateAddress] != null 
                ? owner.BindingValues[ListInfo.TemplateInfo.TemplateAddress].Length : 0;
        }

        private string GetValuesString(long value)
        {
            // Chooses the Russian plural form. Remainders 10 to 20 modulo 100 always use the
            // plural, so 11 and 112 give the plural. Otherwise the last digit decides: 1 gives the
            // singular (1, 21), 2 to 4 the few-form (3, 24), anything else the plural (5, 10).
            var mod100 = value%100;
            if (mod100 > 9 && mod100 < 21)
                return String.Format("{0} записей", value);
            var mod10 = value%10;
            switch (mod10)
            {
                case 1:
                    return String.Format("{0} запись", value);
                case 2:
                case 3:
                case 4:
                    return String.Format("{0} записи", value);
                default:
                    return String.Format("{0} записей", value);
            }
        }

        private void DropList_Click(object sender, EventArgs e)
        {
            // Both checks throw instead of returning, even though the menu item is already
            // disabled while the controller is busy.
            if (owner.LocalServiceProvider == null) throw new InvalidOperationException("Отсутствует среда окружения.");
            if (templatesController.IsBusy) throw new InvalidOperationException("Контроллер занят обработкой предыдущей команды.");
            // Only an explicit Yes continues; the name label then shows a deleting suffix and both
            // buttons are disabled until a callback runs.
            if (!AskQuestion("Восстановление информации о списке будет невозможно. Удалить список '" + ListInfo.Name + "'?"))
                return;
            lblName.Text = ListInfo.Name + " удаляется...";
            btnAdd.Enabled = false;
            btnRemove.Enabled = false;
            var order = new NavigatorDropListOrderItem(ListInfo.TemplateInfo.TemplateAddress, ListInfo.ListId);
            // The composite order holds exactly this one item, which OnDropListOrderExecuted reads
            // back as Orders[0].
            var valOrd = new TemplateEngineCompositeOrder("DropList", new TemplateEngineOrderItem[] { order })
                             {
                                 ExecutedAction = OnDropListOrderExecuted,
                                 ExecuteErrorAction = OnDropListOrderError
                             };
            var vr = templatesController.CreateValidationResult(owner.LocalServiceProvider);
            // The Sites overload is used only when the owner has sites.
            if (owner.Sites != null) templatesController.BeginExecuteOrder(owner.LocalServiceProvider, vr, owner.CommunicationContextName, valOrd, owner.Sites);
            else templatesController.BeginExecuteOrder(owner.LocalServiceProvider, vr, owner.CommunicationContextName, valOrd);
        }

        private bool AskQuestion(string text)
        {
            // Returns true only for DialogResult.Yes.
            var msgSvc = (IUcMessageService)owner.LocalServiceProvider.GetService(typeof(IUcMessageService));
            var msgCtx = new MessageInfoContext("Внимание", text) { Buttons = MessageBoxButtons.YesNo };
            return msgSvc.ShowQuestion(msgCtx) == DialogResult.Yes;
        }

        private void OnDropListOrderExecuted(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult)
        {
            var item = (NavigatorDropListOrderItem) order.Orders[0];
            // Failure restores the name and button states; unlike ShowButtons, the enable rule
            // here does not check IsBusy.
            if (!item.Success)
            {
                PopulateMessage(serviceProvider, "Навигатор", "Произошла ошибка при удалении пользовательского списка. Подробные сведения содержатся в системе профилирования.", MessageCategory.Error);
                lblName.Text = ListInfo.Name;
                btnAdd.Enabled = GetCurrentValuesCount() > 0;
                btnRemove.Enabled = btnAdd.Enabled && ListInfo.Count > 0;
            }
            else
            {
                // All bindings are dropped, with an event, before the owner is asked to remove the
                // list.
                UnbindAll(true);
                owner.RemoveList(ListInfo);
            }
        }

        private void OnDropListOrderError(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult, Exception e)
        {
            // Restores the same state as the failure branch of OnDropListOrderExecuted.
            PopulateMessage(serviceProvider, "Навигатор", "Произошла ошибка при удалении пользовательского списка.", MessageCategory.Error);
            lblName.Text = ListInfo.Name;
            btnAdd.Enabled = GetCurrentValuesCount() > 0;
            btnRemove.Enabled = btnAdd.Enabled && ListInfo.Count > 0;
        }

        private void ExecuteValuesManagementCommand(NavigatorListValuesManagementCommands command)
        {
            if (owner.LocalServiceProvider == null) throw new InvalidOperationException("Отсутствует среда окружения.");
            if (templatesController.IsBusy) throw new InvalidOperationException("Контроллер занят обработкой предыдущей команды.");
            // Only Recreate and Clear ask for confirmation; Add and Delete are sent straight away.
            if (command == NavigatorListValuesManagementCommands.Recreate &&
                !AskQuestion("Текущее содержимое списка будет потеряно. Пересоздать список '" + ListInfo.Name + "'?"))
                return;

            if (command == NavigatorListValuesManagementCommands.Clear &&
                !AskQuestion("Содержимое списка будет потеряно. Очистить список '" + ListInfo.Name + "'?"))
                return;
            var valOrder = new NavigatorListValuesManagementOrderItem(ListInfo.TemplateInfo.TemplateAddress, ListInfo.ListId, command);
            // Clear sends no values. For the other commands GetValues throws when no bound values
            // exist, before any label or button changes.
            if (command != NavigatorListValuesManagementCommands.Clear) valOrder.Values = GetValues();

            string valStatus;
            switch (command)
            {
                case NavigatorListValuesManagementCommands.AddValues:
                    // The record count shown is the length of the array taken from
                    // owner.BindingValues.
                    valStatus = string.Format("Добавляются новые записи ({0})...", valOrder.Values.Length);
                    break;
                case NavigatorListValuesManagementCommands.DeleteValues:
                    valStatus = string.Format("Удаляются записи ({0})...", valOrder.Values.Length);
                    break;
                case NavigatorListValuesManagementCommands.Recreate:
                    valStatus = "Список пересоздается...";
                    break;
                case NavigatorListValuesManagementCommands.Clear:
                    valStatus = "Список очищается...";
                    break;
                default:
                    // An unknown command throws here, after the values were fetched but before
                    // anything is shown or sent.
                    throw new InvalidOperationException("Неизвестная команда управления содержимым списка");
            }
            lblCount.Text = valStatus;
            btnAdd.Enabled = false;
            btnRemove.Enabled = false;

            // Exactly one order item, read back as Orders[0] in OnListValuesOrderExecuted.
            var valOrd = new TemplateEngineCompositeOrder("ListValuesManagementCommand", new TemplateEngineOrderItem[] { valOrder })
                             {
                                 ExecutedAction = OnListValuesOrderExecuted,
                                 ExecuteErrorAction = OnListValuesOrderError
                             };
            var vr = templatesController.CreateValidationResult(owner.LocalServiceProvider);
            if (owner.Sites != null) templatesController.BeginExecuteOrder(owner.LocalServiceProvider, vr, owner.CommunicationContextName, valOrd, owner.Sites);
            else templatesController.BeginExecuteOrder(owner.LocalServiceProvider, vr, owner.CommunicationContextName, valOrd);
        }

        private void OnListValuesOrderExecuted(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult valRes)
        {
            var item = (NavigatorListValuesManagementOrderItem) order.Orders[0];
            if (!item.Success)
            {
                var message = "Произошла ошибка при выполнении команды управления содержимым списка '" + ListInfo.Name + "'. Подробные сведения содержатся в системе профилирования.";
                PopulateMessage(serviceProvider, "Навигатор", message, MessageCategory.Error);
            }
            else
            {
                // Count and change date change only on success; on failure the labels below are
                // redrawn from the old values.
                ListInfo.Count = item.NewCount;
                ListInfo.ChangeDate = item.NewChangeDate;
            }
            lblCount.Text = string.Format("Записей: {0}", ListInfo.Count);
            lblInfo.Text = string.Format("создан {0}; изменен {1}; использован {2}", ListInfo.CreationDate, ListInfo.ChangeDate, ListInfo.LastAccessTime);
            btnAdd.Enabled = GetCurrentValuesCount() > 0;
            btnRemove.Enabled = btnAdd.Enabled && ListInfo.Count > 0;
            // The count may have changed, so the pin state and tooltip are rebuilt.
            RefreshBindingStatus();

            // A list that became empty loses all its bindings, with an event.
            if(ListInfo.Count == 0)
                UnbindAll(true);
        }

        private void OnListValuesOrderError(TemplateEngineCompositeOrder order, IServiceProvider serviceProvider, IValidationResult validationResult, Exception e)
        {
            var message = "Произошла ошибка при выполнении команды управления содержимым списка '" + ListInfo.Name + "'. Подробные сведения содержатся в системе профилирования.";
            PopulateMessage(serviceProvider, "Навигатор", message, MessageCategory.Error);
            // Only the count label is restored here, because ListInfo was not changed; lblInfo
            // keeps its text.
            lblCount.Text = string.Format("Записей: {0}", ListInfo.Count);
            btnAdd.Enabled = GetCurrentValuesCount() > 0;
            btnRemove.Enabled = btnAdd.Enabled && ListInfo.Count > 0;
        }

        private Array GetValues()
        {
            // Throws when the owner has no entry for the template address, or the entry is null or
            // empty; otherwise returns the owner's own array.
            if (!owner.BindingValues.ContainsKey(ListInfo.TemplateInfo.TemplateAddress) || owner.BindingValues[ListInfo.TemplateInfo.TemplateAddress] == null || owner.BindingValues[ListInfo.TemplateInfo.TemplateAddress].Length == 0)
                throw new InvalidOperationException("Список записей для добавления пуст.");
            return owner.BindingValues[ListInfo.TemplateInfo.TemplateAddress];
        }

        private void PopulateMessage(IServiceProvider serviceProvider, string caption, string text, MessageCategory category)
        {
            var msgCtx = new MessageInfoContext(caption, text)
            {
                DisplayMode = MessageDisplayMode.PopupNotification,
                Category = category
            };
            // Uses the provider passed to the callback, not owner.LocalServiceProvider.
            var msgSvc = (IUcMessageService)serviceProvider.GetService(typeof(IUcMessageService));
            msgSvc.Show(msgCtx);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            ExecuteValuesManagementCommand(NavigatorListValuesManagementCommands.AddValues);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            ExecuteValuesManagementCommand(NavigatorListValuesManagementCommands.DeleteValues);
        }

        private void ExecuteValuesManagementCommand_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripItem;
            if (item == null) return;
            // Only menu items whose Tag holds a command run; others are ignored.
            if (item.Tag is NavigatorListValuesManagementCommands)
                ExecuteValuesManagementCommand((NavigatorListValuesManagementCommands)item.Tag);
        }

        private void ViewListCommand_Click(object sender, EventArgs e)
        {
            // Opens a separate, non-modal view of the list contents using the query and
            // presentation template addresses.
            var view = new NavigatorListInstanceView
                           {
                               ListId = ListInfo.ListId,
                           };
            view.Initialize(owner.LocalServiceProvider, ListInfo.TemplateInfo.QueryTemplateAddress, ListInfo.TemplateInfo.PresentationTemplateAddress, owner.CommunicationContextName);
            view.Text = "Просмотр содержимого списка '" + ListInfo.TemplateInfo.UfName + ": " + ListInfo.Name + "'";
            view.Show();
        }
    }
}
