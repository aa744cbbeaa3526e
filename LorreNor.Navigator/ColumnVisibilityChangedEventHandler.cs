namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события выбора пользователем пункта меню заголовка, отвечающего за видимость сколонок.
    /// </summary>
    public delegate void ColumnVisibilityChangedEventHandler(object sender, HeaderClickEventArgs e);
}
