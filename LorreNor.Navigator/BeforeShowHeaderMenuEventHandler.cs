using Infragistics.Win.UltraWinGrid;

namespace LorreNor.Navigator
{
    /// <summary>
    /// Описывает делегат, обеспечивающий обработку события отображения меню заголовка.
    /// </summary>
    internal delegate void BeforeShowHeaderMenuEventHandler(object sender, HeaderMenuEventArgs e);
}
