namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события начала операции выборки данных.
    /// </summary>
    public delegate void DataLoadingEventHandler(object sender, DataLoadingEventArgs e);
}
