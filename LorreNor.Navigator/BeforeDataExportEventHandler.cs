namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события конструирования запроса выгрузки данных.
    /// </summary>
    public delegate void BeforeDataExportEventHandler(object sender, BeforeDataExportEventArgs e);
}
