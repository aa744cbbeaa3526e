namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события Click по гиперссылному полю.
    /// </summary>
    public delegate void HiperlinkClickEventHandler(object sender, HiperlinkClickEventArgs e);
}
