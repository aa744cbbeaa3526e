namespace LorreNor.Navigator
{
    /// <summary>
    /// Событие, которое происходит перед изменением строки Сетки
    /// </summary>
    public delegate void BeforeDataRowChangedEventHandler(object sender, DataRowEventArgs e);
}
