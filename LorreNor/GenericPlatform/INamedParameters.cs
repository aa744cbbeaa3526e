#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Коллекция пар, состоящих из имени и простого значения.</summary>
    public interface INamedParameters : IReadonlyNamedParameters
    {
        /// <summary>Устанавливает параметр для заданного значения.</summary>
        /// <typeparam name="TType">Тип значения.</typeparam>
        /// <param name="name">Имя значения.</param>
        /// <param name="value">Значение.</param>
        void SetParameter<TType>(string name, TType value);

        /// <summary>Устанавливает параметр для заданного значения.</summary>
        /// <param name="name">Имя значения.</param>
        /// <param name="value">Значение.</param>
        /// <param name="type">Тип значения.</param>
        void SetParameter(string name, object value, System.Type type);
    }
}
