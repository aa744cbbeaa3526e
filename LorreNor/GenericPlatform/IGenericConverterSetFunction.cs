namespace LorreNor.GenericPlatform
{
    /// <summary>Описывает устанавливающий метод конвертации.</summary>
    public interface IGenericConverterSetFunction : IGenericConverterCompiledFunction
    {
        /// <summary>Возвращает попытку установки полезной нагрузки в виде объекта.</summary>
        /// <param name="parameterValue">Полезная нагрузка, устанавливаемая в входное значение.</param>
        /// <param name="entry">Модифицированное входное значение при положительном ответа.</param>
        /// <param name="errorMessage">Текст ошибки при существующем значении в <paramref name="parameterValue"/>.</param>
        bool TrySetValue(object parameterValue, ref object entry, out string errorMessage);
    }

    /// <summary>Описывает устанавливающий метод конвертации.</summary>
    /// <typeparam name="TEntry">Тип входного значения.</typeparam>
    public interface IGenericConverterSetFunction<TEntry> : IGenericConverterSetFunction, IGenericConverterCompiledFunction
    {
        /// <summary>Устанавливает полезную нагрузку с заранее известным типом.</summary>
        /// <param name="parameterValue">Устанавливаемая полезная нагрузка.</param>
        /// <param name="entry">Входное значение.</param>
        void SetValue(object parameterValue, ref TEntry entry);

        /// <summary>Возвращает попытку установки полезной нагрузки с заранее известным типом.</summary>
        /// <param name="parameterValue">Устанавливаемая полезная нагрузка.</param>
        /// <param name="entry">Входное значение.</param>
        /// <param name="errorMessage">Текст ошибки при существующем значении в <paramref name="parameterValue"/>.</param>
        bool TrySetValue(object parameterValue, ref TEntry entry, out string errorMessage);
    }
}
