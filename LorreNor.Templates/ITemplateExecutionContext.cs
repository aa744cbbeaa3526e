using System;

using LorreNor.Shared;
using LorreNor.Validation;

namespace LorreNor.Templates
{
    /// <summary>
    /// State shared across one template execution.
    /// </summary>
    public interface ITemplateExecutionContext
    {
        /// <summary>
        /// Адрес шаблона, последнего выполненного методом траснформации.
        /// </summary>
        Uri TemplateAddress { get; }

        /// <summary>
        /// Флаг отвечающий за тихое, не интерактивное выполнение шаблона. Если флаг не установлен - выполнение шаблонов может быть прервано,
        /// на время получения данных от клиента.
        /// </summary>
        bool SilentExecution { get; }

        /// <summary>
        /// Набор проверок относящихся к документам.
        /// </summary>
        IValidationScope ValidationScope { get; }

        /// <summary>
        /// Контекст выполнения - единый словарь выполнения.
        /// </summary>
        IDataContext ExecutionContext { get; }

        /// <summary>
        /// Метод инициализирует внутренний список проверок документа.
        /// </summary>
        /// <param name="pValidationScope">
        /// Реализация списка проверок документа.
        /// </param>
        void SetValidationScope(IValidationScope pValidationScope);

        /// <summary>
        /// Метод заменяет список проверок документа. 
        /// </summary>
        /// <param name="pValidationScope">
        /// Реализация списка проверок документа.
        /// </param>
        IValidationScope ReplaceValidationScope(IValidationScope pValidationScope);
   
    }
}
