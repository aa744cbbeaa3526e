namespace LorreNor.Regulations
{
    /// <summary>
    /// Уровень доступа свойства регламента для куратора. Ни один уровень не назван вызывающим
    /// кодом: используется только значение по умолчанию.
    /// </summary>
    public enum CuratorAccessTypes
    {
    }
}
