namespace LorreNor.Navigator
{
    /// <summary>
    /// Типы признаков доступа для указанного оператора фильтра
    /// </summary>
    public enum OperatorPermission
    {
        /// <summary>
        /// Оператор фильтра разрешен
        /// </summary>
        Enabled,
        /// <summary>
        /// Оператор фильтра разрешен, но выводится показанным как запрещенный
        /// </summary>
        Warning,
        /// <summary>
        /// Оператор фильтра запрещен
        /// </summary>
        Restricted
    }
}
