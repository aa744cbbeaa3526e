using System.Collections.Generic;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Lists the UI units that reports can use. TryGetUiUnitType returns false for an unknown name.
    /// </summary>
    public interface IReportGeneratorUiUnitMetadataService
    {
        /// <summary>
        /// Получение списка поддерживаемых модулей интерфейса
        /// </summary>
        List<UiUnitMetadata> GetUiUnits();


        /// <summary>
        /// Получение типа модуля интерфейса по имени
        /// </summary>
        bool TryGetUiUnitType(string name, out System.Type unitType);
    }
}
