using LorreNor.GenericPlatform;

namespace LorreNor.CorLib.Uc
{
    /// <summary>
    /// Интерфейс отображаемого контента, который может поддерживать работы печати.
    /// </summary>
    public interface IPrintContentControlUnit : IControlUiUnit
    {
        /// <summary>
        /// Вызывает печать отображаемого контента.
        /// </summary>
        void PrintContent(ContentPrintSettings printSettings);
    }
}
