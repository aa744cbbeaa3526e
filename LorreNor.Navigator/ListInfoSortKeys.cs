namespace LorreNor.Navigator
{
    /// <summary>
    /// Поля для сортировки списка <see cref="NavigatorListInfoCollection"/>
    /// </summary>
    public enum ListInfoSortKeys
    {
        /// <summary>
        /// Имя
        /// </summary>
        Name,
        /// <summary>
        /// Имя (по убыванию)
        /// </summary>
        NameDescending,
        /// <summary>
        /// Дата запроса
        /// </summary>
        LastDate,
        /// <summary>
        /// Дата запроса (по убыванию)
        /// </summary>
        LastDateDescending,
        /// <summary>
        /// Дата изменения
        /// </summary>
        ChangeDate,
        /// <summary>
        /// Дата изменения (по убыванию)
        /// </summary>
        ChangeDateDescending
    }
}
