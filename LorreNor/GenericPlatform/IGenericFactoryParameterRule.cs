#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Правило формирования параметра.</summary>    
    internal interface IGenericFactoryParameterRule
    {
        /// <summary>Формирует значение указанного параметра.</summary>
        /// <param name="parameterAspect">Тип и имя запрашиваемого параметра для предоставления правилом генерируемого параметра.</param>
        /// <param name="value">Значение параметра.</param>
        bool TryGet(IGenericFactoryParameterAspect parameterAspect, out object? value);
    }
}
