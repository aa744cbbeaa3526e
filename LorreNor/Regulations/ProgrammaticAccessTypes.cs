namespace LorreNor.Regulations
{
    /// <summary>
    /// Уровень доступа свойства регламента для ЯП. Ни один уровень не назван вызывающим
    /// кодом: используется только значение по умолчанию.
    /// </summary>
    public enum ProgrammaticAccessTypes
    {
    }
}
