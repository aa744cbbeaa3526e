using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
	/// <summary>
	/// Сервис для отображения каталога профилей.
	/// </summary>
	public interface IProfileCatalogService
	{
		/// <summary>
		/// Отображает каталог профилей.
		/// </summary>
		/// <param name="roles">Роли для которых отображать доступные профили.</param>
		string GetProfileCatalog(string[] roles);

		/// <summary>
		/// Url источника каталога профилей.
		/// </summary>
		string Url { get; set; }
	}
}
