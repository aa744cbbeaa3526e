namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Контейнер, размещающий содержимое (UI-юнит или контроллер содержимого); владелец
    /// моста UiUnitBridge.
    /// </summary>
    public interface IGenericContentControl
    {
    }
}
