#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Коллекция пар, состоящих из имени и простого значения, только для чтения.</summary>
    public interface IReadonlyNamedParameters
    {
        /// <summary>Пытается вернуть параметр для заданного имени.</summary>
        /// <typeparam name="TType">Тип значения.</typeparam>
        /// <param name="name">Имя значения.</param>
        /// <param name="value">Значение.</param>
        bool TryGetParameter<TType>(string name, out TType value);

        /// <summary>Возвращает параметр для заданного имени.</summary>
        /// <typeparam name="TType">Тип значения.</typeparam>
        /// <param name="name">Имя значения.</param>
        TType GetParameter<TType>(string name);

        /// <summary>Пытается вернуть параметр для заданного имени.</summary>
        /// <param name="parameterType">Тип значения.</param>
        /// <param name="name">Имя значения.</param>
        /// <param name="value">Значение.</param>
        bool TryGetParameter(System.Type parameterType, string name, out object? value);

        /// <summary>Возвращает параметр для заданного имени.</summary>
        /// <param name="parameterType">Тип значения.</param>
        /// <param name="name">Имя значения.</param>
        object? GetParameter(System.Type parameterType, string name);
    }
}
