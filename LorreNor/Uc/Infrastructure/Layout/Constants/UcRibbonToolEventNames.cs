namespace LorreNor.Uc.Infrastructure.Layout.Constants
{
    /// <summary>
    /// Класс обеспечит использования ASCil-кодов имен EventName
    /// вместо русских название команд.
    /// </summary>
    public class UcRibbonToolEventNames : Interface.Constants.UcRibbonToolEventNames
    {
    }
}
