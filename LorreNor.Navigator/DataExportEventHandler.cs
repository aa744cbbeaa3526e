namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события успешной выгрузки данных.
    /// Имена вложенных файлов передаются в качестве параметра обработчика события.
    /// </summary>
    public delegate void DataExportEventHandler(object sender, DataExportEventArgs e);
}
