namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события загрузки данных в Navigator.
    /// </summary>
    public delegate void HiddenRowsEventHandler(object sender, HiddenRowsEventArgs e);
}
