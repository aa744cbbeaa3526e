namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события изменения расположения контролов Navigator'а.
    /// </summary>
    public delegate void LayoutChangedEventHandler(object sender, LayoutEventArgs e);
}
