using LorreNor.CorLib;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Состояние задач
    /// </summary>
    public enum GenericTaskStatus
    {
        /// <summary>
        /// Статус не определем
        /// </summary>
        Undefined,

        /// <summary>
        /// Задача создана
        /// </summary>
        Created,

        /// <summary>
        /// Задача выполняется
        /// </summary>
        Executing,

        /// <summary>
        /// Задача отменяется (полностью останавливается и выполнение задачи возможно только сначала)
        /// </summary>
        Cancelling,

        /// <summary>
        /// Задача выполнена
        /// </summary>
        Executed,

        /// <summary>
        /// Задача отменена
        /// </summary>
        Cancelled,

        /// <summary>
        /// Задача завершилась ошибкой (исключением)
        /// </summary>
        Faulted
    }
}
