namespace LorreNor.Navigator
{
    /// <summary>
    /// Константы для выбора варианта сортировки
    /// </summary>
    public static class SortOrders
    {
        /// <summary>
        /// сортировка отключена
        /// </summary>
        public const string None = "none";
        /// <summary>
        /// возрастание
        /// </summary>
        public const string Asc = "asc";
        /// <summary>
        /// убывание
        /// </summary>
        public const string Desc = "desc";
    }
}
