using System;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Описывает службу конвертации.</summary>
    public interface IGenericConverterFunction
    {
        /// <summary>Имя функции, предоставляемой службой конвертации.</summary>
        String FunctionName { get; }

        /// <summary>Возвращает попытку преобразования значения по типу-результату метода конвертации.</summary>
        /// <param name="outType">Тип-результат метода конвертации.</param>
        /// <param name="inValue">Входное значение.</param>
        /// <param name="outValue">Результат преобразования, если он произведён.</param>
        bool TryConvert(Type outType, object inValue, out object outValue);

        /// <summary>Возвращает попытку преобразования значения по типу метода конвертации.</summary>
        /// <param name="inType">Тип метода конвертации.</param>
        /// <param name="outType">Тип-результат метода конвертации.</param>
        /// <param name="inValue">Входное значение.</param>
        /// <param name="outValue">Результат преобразования, если он произведён.</param>
        bool TryConvert(Type inType, Type outType, object inValue, out object outValue);
    }
}
