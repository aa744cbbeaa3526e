namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события возникновения ошибки в запросе выборки данных.
    /// </summary>
    public delegate void BoundStatusChangedEventHandler(object sender, ListBindingEventArgs e);
}
