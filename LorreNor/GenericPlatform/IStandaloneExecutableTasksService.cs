using System.Threading;

using LorreNor.Shared;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Описывает сервис автономной деятельности.</summary>
    public interface IStandaloneExecutableTasksService
    {
        /// <summary>Описывает автономную задачу.</summary>
        /// <param name="services">Сервис контейнера задачи.</param>
        /// <param name="cancellationToken">Токен сигнализации об необходимости прерывания.</param>
        public delegate void ExecutableTask(IReadOnlyServiceCollection services, CancellationToken cancellationToken);

        /// <summary>Работа по регистрации задачи.</summary>
        /// <param name="task">Задача для регистрации.</param>
        void RegisterTask(ExecutableTask task);
    }
}
