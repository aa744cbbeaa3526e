namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события изменения фильтра.
    /// </summary>
    public delegate void FilterRowStateChangedEventHandler(object sender, FilterRowStateEventArgs e);
}
