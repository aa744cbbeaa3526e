using System;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Параметры запуска задачи запроса истории
    /// </summary>
    public interface IFetchChangesParameters
    {
        /// <summary>
        /// Начало периода
        /// </summary>
        DateTime? StartDate { get; set; }

        /// <summary>
        /// Конец периода
        /// </summary>
        DateTime? EndDate { get; set; }

        /// <summary>
        /// Битовая маска фильтра изменений:
        /// 0: 'Созданы', 
        /// 1: 'Обновлены',
        /// 2: 'Заменены',
        /// 3: 'Удалены'
        /// По умолчанию берутся все изменения.
        /// </summary>
        int? ChangeMask { get; set; }

        /// <summary>
        /// Код региона объекта
        /// </summary>
        int? RegionCode { get; set; }
    }
}
