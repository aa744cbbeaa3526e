using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Преобразование адресных объектов
    /// </summary>
    public interface IConversionService
    {
        /// <summary>
        /// POST /transform.
        /// Создать задачу конвертации списка адресов.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>Идентификатор созданной задачи.</returns>
        Task<Guid> CreateTaskAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// POST /transform/{taskId}
        /// Добавить адреса к задаче для конвертации.
        /// За один вызов можно добавить до 10 000 записей.
        /// </summary>
        /// <param name="taskId">Идентификатор задачи.</param>
        /// <param name="data">Запись адреса.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task AddDataAsync(Guid taskId, IEnumerable<IConvertionRecord> data, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// PUT /transform/{taskId}/start
        /// Запустить задачу конвертации списка адресов
        /// </summary>
        /// <param name="taskId">Идентификатор задачи.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task StartAsync(Guid taskId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// POST /transform/{taskId}/cancel
        /// Отменить задачу конвертации
        /// </summary>
        /// <param name="taskId">Идентификатор задачи.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task CancelAsync(Guid taskId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        ///  GET /transform/{taskId}/status
        ///  Получить статус задачи конвертации
        /// </summary>
        /// <param name="taskId">Идентификатор задачи.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IConversionTaskStatus> GetStatusAsync(Guid taskId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// GET /transform/{taskId}/data/{blockIndex}
        /// Получить результаты конвертации для записей
        /// </summary>
        /// <param name="taskId">Идентификатор задачи.</param>
        /// <param name="blockIndex">Порядковый номер не сконвертированного блока. Нумерация с 0.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IConvertionResultRecord>> GetResultBlockAsync(Guid taskId, long blockIndex, CancellationToken cancellationToken = default(CancellationToken));
    }
}
