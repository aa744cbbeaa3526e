using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Справочник, выводимый в виде PopUp-списка в форме поиска
    /// </summary>
    internal partial class NavigatorDropDownListControl : UserControl
    {
        /// <summary>
        /// Имя столбца, по которому идет выделение
        /// </summary>
        private string referenceColumn;

        /// <summary>
        /// Конструктор контрола с выпадающим списком
        /// </summary>
        public NavigatorDropDownListControl()
        {
            // InitializeComponent must run first: it creates navigatorControl, which the lines
            // below configure.
            InitializeComponent();

            // Подписка на события контролов справочника
            navigatorControl.DataRegionKeyUp += navigatorControl_DataRegionKeyUp;

            // Не отображать панели управления состоянием навигатора
            navigatorControl.ControlPanelVisible = false;
            navigatorControl.StatusBarVisible = false;
            // These are set after InitializeComponent, so they override the designer's values,
            // which show the popup message.
            navigatorControl.ShowPopupMessage = false;
        }

        /// <summary>
        /// Возвращает имя колонки, для которой задан первичный ключ (однополевой) на переданной таблице данных
        /// </summary>
        /// <param name="data">Таблица данных</param>
        /// <returns>Имя колонки, для которой задан первичный ключ</returns>
        private static string GetPrimaryKey(DataTable data)
        {
            // This is also reached when DataSource is not a DataTable, because the caller's "as"
            // cast then yields null.
            if (data == null)
                throw new ArgumentNullException("data");

            // Only a single-column key is usable; a table with no key or a composite key ends in
            // the exception below.
            if (data.PrimaryKey.Length == 1)
                return data.PrimaryKey[0].ColumnName;

            throw new InvalidOperationException("Ошибка определения уникального ключа в таблице данных");
        }
        
        /// <summary>
        /// Флаг, указывающий на то, были ли приняты изменения
        /// </summary>
        public bool IsUpdated { get; private set;}

        /// <summary>
        /// Загрузка данных в списковый справочник
        /// </summary>
        /// <param name="serviceProvider">Провайдер сервисов</param>
        /// <param name="communicationContextName">Имя контекста связи со службами сервера</param>
        /// <param name="queryAddress">Адрес службы запросов</param>
        /// <param name="columnName">Колонка, по которой нужно установить селектор выделения строк в таблице</param>
        /// <param name="referenceSites">Перечень сайтов, из которых нужно грузить данные справочника</param>
        /// <remarks>
        /// Перечень сайтов задается числами, разделенными запятой. Каждое число указывает на необходимость дагрузки
        /// данных с соответствующего сайта группы. Числовой коды сайтов определяются порядком их добавления в группу,
        /// при добавлении нового сайта, он получает номер следующий за последним
        /// </remarks>
        public void LoadReference(IServiceProvider serviceProvider, string communicationContextName,
            Uri queryAddress, string columnName, string referenceSites)
        {
            // Не загружать, если контрол уже освобожден
            if (IsDisposed)
                return;

            navigatorControl.SetSettings(communicationContextName, serviceProvider, referenceSites, 
                queryAddress, null, null);

            // Загрузка справочника
            navigatorControl.RefreshData();
            navigatorControl.ShowResult();

            // Установка фокуса ввода на таблицу
            navigatorControl.Select();

            // This is stored after loading; a null or empty name makes GetSelectedValues fall back
            // to the table's primary key.
            referenceColumn = columnName;

            // Reset on every load so an earlier accepted choice does not carry over to this one.
            IsUpdated = false;
        }

        /// <summary>
        /// Возвращает выбранные записи в виде коллеции строковых представлений значений уникального ключа
        /// </summary>
        /// <returns>Коллекция выбранных записей</returns>
        public List<string> GetSelectedValues()
        {
            List<string> result = new List<string>();

            // With no data source the result is an empty list, not an exception.
            if (!navigatorControl.HasSource)
                return result;

            if (String.IsNullOrEmpty(referenceColumn))
            {
                DataTable data = navigatorControl.DataSource as DataTable;
                // The resolved key column is kept in the field and reused until the next
                // LoadReference.
                referenceColumn = GetPrimaryKey(data);
            }

            // Возвращать значения выделенных записей, а при их отсутствии - значение текущей записи
            if (navigatorControl.SelectedRowsCount > 0)
            {
                // Only the first selected row's table is checked; all selected rows are taken to
                // share it.
                if (!navigatorControl.SelectedRows[0].DataView.Table.Columns.Contains(referenceColumn))
                    throw new InvalidOperationException(String.Concat("Набор данных не содержит колонки с именем [", referenceColumn, "]"));

                foreach (DataRowView row in navigatorControl.SelectedRows)
                {
                    // Rows whose key is DBNull are skipped, so the result may be shorter than the
                    // selection.
                    if (row[referenceColumn] != DBNull.Value)
                        result.Add(row[referenceColumn].ToString());
                }
            }
            else if (navigatorControl.ActiveRow != null)
            {
                if (!navigatorControl.ActiveRow.DataView.Table.Columns.Contains(referenceColumn))
                    throw new InvalidOperationException(String.Concat("Набор данных не содержит колонки с именем [", referenceColumn, "]"));

                // There is no DBNull check here: DBNull.Value.ToString() gives an empty string,
                // which is returned as the value.
                result.Add(navigatorControl.ActiveRow[referenceColumn].ToString());
            }

            return result;
        }


        /// <summary>
        /// Обработка события нажатия клавиши на таблице
        /// </summary>
        /// <param name="sender">Объект инициирующий событие</param>
        /// <param name="e">Параметры события</param>
        private void navigatorControl_DataRegionKeyUp(object sender, KeyEventArgs e)
        {
            // The keys mirror the buttons and their tool tips: Enter applies, Esc closes without
            // changes, F5 reloads.
            switch (e.KeyCode)
            {
                case Keys.Return:
                    Close(true);
                    break;
                case Keys.Escape:
                    Close(false);
                    break;
                case Keys.F5:
                    navigatorControl.RefreshData();
                    break;
            }
        }

        /// <summary>
        /// Закрытие выпадающего контрола
        /// </summary>
        /// <param name="isUpdated">Флаг, указывающий на необходимость принятия изменений</param>
        private void Close(bool isUpdated)
        {
            // Tag must hold the UltraTextEditor whose drop-down hosts this control; otherwise
            // nothing closes and IsUpdated keeps its old value.
            UltraTextEditor editor = Tag as UltraTextEditor;
            if (editor == null)
                return;

            // Set before closing, so code run by the closing drop-down already sees the new flag.
            IsUpdated = isUpdated;
            editor.CloseEditorButtonDropDowns();
        }

        /// <summary>
        /// Обработчик события нажатия кнопки обновления
        /// </summary>
        /// <param name="sender">Объект инициирующий событие</param>
        /// <param name="e">Параметры события</param>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            navigatorControl.RefreshData();
        }

        /// <summary>
        /// Обработчик события нажатия кнопки подтверждения
        /// </summary>
        /// <param name="sender">Объект инициирующий событие</param>
        /// <param name="e">Параметры события</param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            Close(true);
        }

        /// <summary>
        /// Обработчик события нажатия кнопки закрытия
        /// </summary>
        /// <param name="sender">Объект инициирующий событие</param>
        /// <param name="e">Параметры события</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close(false);
        }
    }
}
