namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события возникновения ошибки в операции выборки данных.
    /// </summary>
    public delegate void LoadErrorEventHandler(object sender, LoadErrorEventArgs e);
}
