using System;

namespace LorreNor.Communication
{
    /// <summary>
    /// Атрибут определяет политику обработки исключений на сервере.
    /// Класс исключения указывается в формате BLNET, использленном для выражения политик в App.Config.
    /// Если класс исключения <see cref="ApplicationException"/>, то отдельное  опрделение для него не требуется,
    /// так как является "предком" для всех исключений, которые не должны фиксироваться как ошибки АРМа.  <remarks>Данный атрибут
    /// никак не влияет на секцию <fault contract /> или <faultException contract /> серверного WCF-контракта. Наличие в данных секциях описываемого в этом атрибуте исключения
    /// необходимо для "прокидывания" исключения на клиент, т.е. чтобы был понят его тип. Если исключение не будет присутствовать в данных секциях,
    /// но его указать на клиенте, то тот увидит просто <faultException/>.</remarks>
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Method, AllowMultiple = false)]
    public class ExceptionHandlingPolicyAttribute: Attribute
    {
        /// <summary>
        /// Получает или устанавливает серверную политику обработки выбрасываемых сервером исключений
        /// </summary>
        public string? ServerPolicy { get; set; }

        /// <summary>
        /// Получает клиентскую политику обработки выбрасываемых клиентом исключений
        /// </summary>
        public string? ClientPolicy { get; set; }
    }
}
