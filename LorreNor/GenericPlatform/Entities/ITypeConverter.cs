using System;

#nullable enable

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary> Конвертер типов. </summary>
    public interface ITypeConverter
    {
        /// <summary> Тип конвертера. </summary>
        Type ConverterType { get; }
    }

    /// <summary> Конвертер типов. </summary>
    public interface ITypeConverter<TOne, TTwo> : ITypeConverter
    {
        /// <summary> Конвертировать значение из типа 'TOne' в тип 'TTwo'. </summary>
        /// <param name="value"> Конвертируемое значение. </param>
        TTwo One2Two(TOne value);

        /// <summary> Конвертировать значение из типа 'TTwo' в тип 'TOne'. </summary>
        /// <param name="value"> Конвертируемое значение. </param>
        TOne Two2One(TTwo value);

        /// <summary> Попытка конвертировать значение из типа 'TOne' в тип 'TTwo'. </summary>
        /// <param name="value"> Конвертируемое значение. </param>
        /// <param name="result"> Результат конвертации. </param>
        /// <returns> Признак того, что конвертация выполнена (да/нет). </returns>
        Boolean TryOne2Two(TOne value, out TTwo? result);

        /// <summary> Попытка конвертировать значение из типа 'TTwo' в тип 'TOne'. </summary>
        /// <param name="value"> Конвертируемое значение. </param>
        /// <param name="result"> Результат конвертации. </param>
        /// <returns> Признак того, что конвертация выполнена (да/нет). </returns>
        Boolean TryTwo2One(TTwo value, out TOne? result);
    }
}
