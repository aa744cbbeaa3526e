using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Запросить историю изменений
    /// </summary>
    public interface IUpdateService
    {
        /// <summary>
        /// Запустить задачу запроса истории.
        /// </summary>
        /// <param name="cancellationToken"></param>
        Task<long> StartTaskAsync(IFetchChangesParameters taskParameters, string description = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Получить статус задачи запроса истории 
        /// </summary>
        Task<IFetchChangesTaskStatus> GetTaskStatusAsync(long searchTaskId, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Получить результат указанного блока истории изменений
        /// </summary>
        Task<IEnumerable<Guid>> GetTaskBlockAsync(long searchTaskId, int blockIndex, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Создать экземпляр <see cref="IFetchChangesParameters"/>
        /// </summary>
        /// <returns></returns>
        IFetchChangesParameters CreateParameters();
    }
}
