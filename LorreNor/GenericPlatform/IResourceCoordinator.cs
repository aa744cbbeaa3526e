using System;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Координатор использования общего ресурса по контексту.</summary>
    public interface IResourceCoordinator
    {
        /// <summary>Имя контролируемого ресурса.</summary>
        String ResourceName { get; }

        /// <summary>Определить планировщик выполнения задачи.</summary>
        /// <param name="resourceUsageContext">Контекст использования ресурсов.</param>
        ResourceController<ResourceUsageContext> GetResourceController(ResourceUsageContext resourceUsageContext);

        /// <summary>Сформировать инициализатор выполнения задачи. Если планировщик не поддерживает, то должен определить <see cref="IResourceCoordinator.GetResourceController"/>.</summary>
        /// <param name="serviceProvider">Поставщик сервисов.</param>
        /// <param name="resourceUsageContext">Контекст использования ресурсов.</param>
        /// <param name="resourceController">Определённый планировщик выполнения задачи.</param>
        IResourceManagedTask<ResourceUsageContext> GetTaskController(IServiceProvider serviceProvider, ResourceUsageContext resourceUsageContext, ResourceController<ResourceUsageContext>? resourceController);
    }

    /// <summary>Сервис доступа к координаторам использования общего ресурса по контексту.</summary>
    public interface IResourceCoordinatorService
    {
        /// <summary>Возвращает попытку обращения к координатору с указанным контекстом.</summary>
        /// <param name="resourceContext">Контекст (ресурс) работы координатора.</param>
        /// <param name="coordinator">Возвращаемый координатор.</param>
        bool TryGetResourceCoordinator(ResourceContext resourceContext, out IResourceCoordinator? coordinator);

        /// <summary>Возвращает координатора для обращения по указанному контексту..</summary>
        /// <param name="resourceContext">Контекст (ресурс) работы координатора.</param>
        IResourceCoordinator? GetResourceCoordinator(ResourceContext resourceContext);
    }
}
