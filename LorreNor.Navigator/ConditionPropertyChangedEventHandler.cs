namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события изменения фильтра.
    /// </summary>
    internal delegate void ConditionPropertyChangedEventHandler(object sender, ConditionPropertyChangedEventArgs e);
}
