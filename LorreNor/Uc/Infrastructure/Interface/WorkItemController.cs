using Microsoft.Practices.CompositeUI;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Interface
{
  /// <summary>
  /// Базовый класс для контроллеров ригона.
  /// </summary>
  public abstract class WorkItemController : LorreNor.Uc.Infrastructure.Interface.IWorkItemController
  {
    /// <summary>
    /// Ссылка на рабочий элемент ригона, в котором находится контроллер.
    /// </summary>
    [ServiceDependency]
    public WorkItem WorkItem { get; set; }

    public IActionCatalogService ActionCatalogService
    {
      // Looked up again on every access. The result is null when the work item has no such
      // service.
      get { return WorkItem.Services.Get<IActionCatalogService>(); }
    }

    /// <summary>
    /// Вызывается после построения рабочих элементов и позволяет контроллеру инициализировать данные.
    /// </summary>
    /// <remarks>Переопределенный метод всегода должен вызывать базовую версию метода.</remarks>
    public virtual void Run() { }

    /// <summary>
    /// Отображает заданный вид в указанном расположении визуальных конейнеров области ригона.
    /// </summary>
    /// <remarks>В зависимости от расоложения пользовательских контроллов визуальные контейнеры могут быть такими как рабочие области, вкладки, активные области и т.д.</remarks>
    protected virtual TView ShowViewInWorkspace<TView>(string workspaceName)
    {
      // Always adds a new view, so repeated calls create further views.
      TView view = WorkItem.SmartParts.AddNew<TView>();
      WorkItem.Workspaces[workspaceName].Show(view);
      return view;
    }

    protected virtual TView ShowViewInWorkspace<TView>(string viewId, string workspaceName)
    {
      // Reuses the view registered under viewId. A newly added view is registered under viewId
      // here.
      TView view = WorkItem.SmartParts.Contains(viewId) ? WorkItem.SmartParts.Get<TView>(viewId) : WorkItem.SmartParts.AddNew<TView>(viewId);
      WorkItem.Workspaces[workspaceName].Show(view);
      return view;
    }
  }
}
