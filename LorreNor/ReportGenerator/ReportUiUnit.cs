using LorreNor.Shared;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Базовый класс блоков для отчетов
    /// </summary>
    public abstract class ReportUiUnit : ReportUnit
    {
        /// <summary>
        /// Выполнить работу блока
        /// </summary>
        /// <param name="runtime">Состояние выполнения блока</param>
        protected abstract void Execute(ReportUnitEnvironment runtime);

        /// <summary>
        /// Lets code in this assembly run a derived block's protected Execute.
        /// </summary>
        internal void ExecuteInternal(ReportUnitEnvironment runtime)
        {
            Execute(runtime);
        }
    }
}
