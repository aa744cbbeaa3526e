namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события оработки справочника на основе данных Navigator'а.
    /// </summary>
    public delegate void ReferenceLoadedEventHandler(object sender, ReferenceEventEventArgs e);
}
