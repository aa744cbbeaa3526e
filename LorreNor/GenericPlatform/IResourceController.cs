using System;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Планировщик использования ресурса по контексту.</summary>
    internal interface IResourceController<in TContext>
    {
        /// <summary>Инициализирует использование ресурса.</summary>
        /// <param name="context">Контекст использования ресурса.</param>
        /// <param name="testCanExecute">Синхронный тест использования задачи.</param>
        ResourceControllerCookie Enter(TContext context, Func<bool>? testCanExecute);

        /// <summary>Задача стартует.</summary>
        /// <param name="cookie">Регистронезависимый идентификатор задачи.</param>
        void StartExecuting(ResourceControllerCookie cookie);

        /// <summary>Сигнализирует об окончании использования ресурса.</summary>
        /// <param name="cookie">Регистронезависимый идентификатор задачи.</param>
        /// <param name="executing">Если положительное значение, то существует обобщенная выполняемоая задача с указанным ресурсом.</param>
        void Exit(ResourceControllerCookie cookie, Int32 executing);

        /// <summary>Возвращает информацию об занятости ресурса в текущем контексте.</summary>
        ResourceControllerUsageInfo GetUsageInfo();
    }
}
