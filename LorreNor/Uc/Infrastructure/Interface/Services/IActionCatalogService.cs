namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Каталог действий рабочего элемента (сервис узла; в Клиенте мультиподсистем не регистрируется).
	/// </summary>
	public interface IActionCatalogService
	{
	}
}
