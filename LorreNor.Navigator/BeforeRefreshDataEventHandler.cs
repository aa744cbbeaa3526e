namespace LorreNor.Navigator
{
    /// <summary>
    /// Делегат, используемый для объявления метода, обрабатывающего событие <see cref="Navigator.BeforeRefreshData"/>.
    /// </summary>
    public delegate void BeforeRefreshDataEventHandler(object sender, BeforeRefreshDataEventArgs e);
}
