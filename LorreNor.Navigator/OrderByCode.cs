namespace LorreNor.Navigator
{
    /// <summary>
    /// Режим сортировки списка
    /// </summary>
    public enum OrderByCode
    {
        /// <summary>
        /// сортировка отключена
        /// </summary>
        None,
        /// <summary>
        /// возрастание
        /// </summary>
        Ascending,
        /// <summary>
        /// убывание
        /// </summary>
        Descending,
        /// <summary>
        /// недоступен пользователю
        /// </summary>
        Disabled
    }
}
