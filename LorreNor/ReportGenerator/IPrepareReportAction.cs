using System;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// A report preparation step. Validate returns false and sets exception when it fails.
    /// </summary>
    public interface IPrepareReportAction
    {
        /// <summary>
        /// Код отчета из JSON описателя
        /// </summary>
        string ReportCode { get; }

        /// <summary>
        /// Валидация параметров, при необходимости вернуть Exception
        /// </summary>
        /// <returns>Возвращает флаг true при успешной валидации. Если свойство Exception, то возвращаем флаг false</returns>
        bool Validate(out Exception exception);
    }
}
