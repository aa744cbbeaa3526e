using System;
using LorreNor.CorLib;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Закрытый контекст
    /// </summary>
    public interface IGenericPrivateContext
    {

        /// <summary>
        /// Наименование контекста для поиска по сервису UiServiceProvider. Должно быть уникальным и максимально коротким
        /// </summary>
        /// <exception cref="GenericPlatformException">Если попытаться установить значение не через конструктор</exception>
        string ContextName { get; }

        /// <summary>
        /// Получение параметра и признак того, что такой параметр задавался
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        bool TryGetPrivateParameter<TType>(string name, out TType value);
        /// <summary>
        /// Получение значения параметра
        /// </summary>
        /// <param name="name">Имя параметра</param>
        /// <returns>Возвращаемое значение параметра</returns>
        /// <exception cref="GenericPlatformException">Исключение, вызванное обработкой исключения (например, Reflection)</exception>
        TType GetPrivateParameter<TType>(string name);
        /// <summary>
        /// Установка значения параметра
        /// </summary>
        /// <param name="name">Наименование параметра</param>
        /// <param name="value">Значение параметра</param>
        /// <remarks>Один из всегда доступных интерфейсов. Все остальные требуется обязательно добавлять, если требуется.</remarks>
        void SetPrivateParameter<TType>(string name, TType value);
        /// <summary>
        /// Установка значения параметра
        /// </summary>
        /// <param name="name">Имя параметра</param>
        /// <param name="value">UncheckValue</param>
        /// <param name="type">Тип передаваемого значения</param>
        void SetPrivateParameter(string name, object value, System.Type type);
    }
}
