using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>Описывает скомпилированный метод конвертации.</summary>
    public interface IGenericConverterCompiledFunction
    {
        /// <summary>Имя сущности.</summary>
        String EntityName { get; }

        /// <summary>Имя параметра.</summary>
        String ParameterName { get; }

        /// <summary>Тип параметра.</summary>
        Type ParameterType { get; }
    }
}
