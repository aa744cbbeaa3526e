using System.Collections.Generic;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Описывает преобразователь типов, устанавливающий собственное правило преобразования значений между типами.</summary>
    public interface IGenericConverterTransformer
    {
        /// <summary>Список поддерживаемых преобразований типов, возвращённых трансформаторов.</summary>
        IReadOnlyList<GenericConverterTypePair> SupportedTypeTransformations { get; }

        /// <summary>Возвращает попытку преобразования значения.</summary>
        /// <param name="value">Входное значение.</param>
        /// <param name="convertedValue">Результат преобразования, если оно произведено.</param>
        /// <param name="errorMessage">Текст ошибки при неудачной попытке преобразования.</param>
        bool TryConvert(object value, out object convertedValue, out string errorMessage);
    }
}
