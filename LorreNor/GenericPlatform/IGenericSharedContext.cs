using LorreNor.CorLib;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Контекст (разделяемые) параметры
    /// </summary>
    public interface IGenericSharedContext
    {

        /// <summary>
        /// Наименование контекста для поиска по сервису UiServiceProvider. Должно быть уникальным и максимально коротким
        /// </summary>
        /// <exception cref="GenericPlatformException">Если попытаться установить значение не через конструктор</exception>
        string ContextName { get; }

        /// <summary>
        /// Получение значения разделяемого параметра
        /// </summary>
        /// <param name="name">Имя параметра</param>
        /// <param name="value">Значение параметра</param>
        /// <returns>true - удалось получить; false - не удалось</returns>
        bool TryGetSharedParameter<TType>(string name, out TType value);
        /// <summary>
        /// Получение значения разделяемого параметра
        /// </summary>
        /// <param name="name">Имя параметра</param>
        /// <returns>Значение параметра</returns>
        /// <exception cref="GenericPlatformException">Исключение, вызванное обработкой исключения (например, Reflection)</exception>
        TType GetSharedParameter<TType>(string name);
        /// <summary>
        /// Установка значения разделяемого параметра
        /// </summary>
        /// <param name="name">Имя параметра</param>
        /// <param name="value">Значение параметра</param>
        /// <remarks>Атомарная операция. Потокобезопасно</remarks>
        void SetSharedParameter<TType>(string name, TType value);
        /// <summary>
        /// Установка значения разделяемого параметра
        /// </summary>
        /// <param name="name">Имя параметра</param>
        /// <param name="value">Значение парамертра</param>
        /// <param name="type">Тип параметра. Показывает какого типа будет возвращаться данным методом</param>
        /// <remarks>Атомарная операция. Потокобезопасно</remarks>
        void SetSharedParameter(string name, object value, System.Type type);

    }

}
