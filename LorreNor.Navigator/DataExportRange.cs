namespace LorreNor.Navigator
{
    /// <summary>
    /// Определяет диапазон производимой выгрузки данных. 
    /// </summary>
    public enum DataExportRange
    {
        /// <summary>
        /// Все записи
        /// </summary>
        All,
        /// <summary>
        /// Выделенные пользователем записи
        /// </summary>
        Selected,
        /// <summary>
        /// Записи, оставшиеся после применения к данным фильтров
        /// </summary>
        Filtered
    }
}
