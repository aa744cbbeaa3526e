namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события двойного щелчка по строке.
    /// </summary>
    public delegate void DoubleClickDataRowEventHandler(object sender, DataRowDoubleClickEventArgs e);
}
