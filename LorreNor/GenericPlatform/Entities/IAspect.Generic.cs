#nullable enable 

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>Обобщенный интерфейс, описывающий аспект объекта.</summary>
    public interface IAspect<out TValue> : IAspect
    {
        /// <summary>Типизированное значение свойства, связанного с аспектом.</summary>
        TValue? TypedValue {get;}
    }
}
