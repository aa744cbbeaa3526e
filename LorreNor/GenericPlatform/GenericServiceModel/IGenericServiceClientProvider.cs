#nullable enable

namespace LorreNor.GenericPlatform.GenericServiceModel
{
    /// <summary>Обработчик запроса конечной точки.</summary>
    internal interface IGenericServiceClientProvider 
    {
        /// <summary>Имя обработчика.</summary>
        string Name { get; }
    }
}
