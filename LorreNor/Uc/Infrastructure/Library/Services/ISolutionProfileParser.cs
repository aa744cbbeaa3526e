using Microsoft.Practices.CompositeUI.Configuration;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
	/// <summary>
	/// Интерфейс переспределения парсера профилей решения.
	/// </summary>
	public interface ISolutionProfileParser
	{
		/// <summary>
		/// Метод парсинга конфигурационного файла профилей решения.
		/// </summary>
		/// <param name="xml">Текст, который необходимо распарсить</param>
		IModuleInfo[] Parse(string xml);
	}
}
