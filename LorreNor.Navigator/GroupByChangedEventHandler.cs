namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события изменения текущей GroupByDescription.
    /// </summary>
    public delegate void GroupByChangedEventHandler(object sender, GroupByChangedEventEventArgs e);
}
