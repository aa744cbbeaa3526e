using System.Resources;
using LorreNor.Properties;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.ObjectBuilder;

namespace LorreNor.Uc.Infrastructure.Layout.Find
{
    /// <summary>
    /// Класс, описывающий логику отображения формы для поиска на Панели задач.
    /// </summary>
    public sealed class FindViewPresenter : Presenter<FindView>
    {
        private readonly ResourceManager resourceManager;
        private readonly IUcResourceManagersService resorceManagersService;

        /// <summary>
        /// Возвращает ресурс по его наименованию.
        /// </summary>
        /// <param name="name">Наименование ресурса.</param>
        /// <returns>Ресурс формы поиска.</returns>
        internal object GetResource(string name)
        {
            // ResourceManager.GetObject returns null when no resource has this name, so callers
            // must handle a null result.
            return resourceManager.GetObject(name);
        }

        /// <inheritdoc/>
        [InjectionConstructor]
        public FindViewPresenter(IUcResourceManagersService resorceManagersService)
        {
            this.resorceManagersService = resorceManagersService;
            // TryGet may leave the field null, so the next line falls back to the assembly's
            // built-in resources and the field is never null after construction.
            this.resorceManagersService.TryGet("RecourceManager: LorreNor.Uc.Infrastructure.Resources", out this.resourceManager);
            this.resourceManager = this.resourceManager ?? Resources.ResourceManager;
        }
    }
}
