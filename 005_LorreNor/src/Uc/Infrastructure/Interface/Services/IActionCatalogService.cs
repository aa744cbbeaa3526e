namespace LorreNor.Uc.Infrastructure.Interface.Services
{
    /// <summary>
    /// The catalog of the actions a work item controller may run; controllers reach it through
    /// their work item's services.
    /// </summary>
    public interface IActionCatalogService
    {
    }
}
