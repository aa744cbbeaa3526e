#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Описывает получающий метод конвертации.</summary>
    public interface IGenericConverterGetFunction : IGenericConverterCompiledFunction
    {
        /// <summary>Возвращает попытку получения полезной нагрузки в виде объекта.</summary>
        /// <param name="entry">Входное значение.</param>
        /// <param name="parameterValue">Полезная нагрузка, если она получена.</param>
        /// <param name="errorMessage">Текст ошибки при существующем значении в <paramref name="parameterValue"/>.</param>
        bool TryGetValue(object entry, out object? parameterValue, out string? errorMessage);
    }

    /// <summary>Описывает получающий метод конвертации.</summary>
    /// <typeparam name="TEntry">Тип входного значения.</typeparam>
    public interface IGenericConverterGetFunction<in TEntry> : IGenericConverterGetFunction, IGenericConverterCompiledFunction
    {
        /// <summary>Возвращает полезную нагрузку с заранее известным типом.</summary>
        /// <param name="entry">Входное значение.</param>
        object? GetValue(TEntry entry);

        /// <summary>Возвращает попытку получения полезной нагрузки с заранее известным типом.</summary>
        /// <param name="entry">Входное значение.</param>
        /// <param name="parameterValue">Полезная нагрузка, если она получена.</param>
        /// <param name="errorMessage">Текст ошибки при существующем значении в <paramref name="parameterValue"/>.</param>
        bool TryGetValue(TEntry entry, out object? parameterValue, out string? errorMessage);
    }
}
