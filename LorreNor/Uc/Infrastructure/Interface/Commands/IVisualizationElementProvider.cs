using System;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Interface.Commands
{
	/// <summary>
	/// Поставщик контроллеров элементов визуализации.
	/// </summary>
	public interface IVisualizationElementProvider
	{
		/// <summary>
		/// Идентификатор поставщика.
		/// </summary>
		Guid ProviderId { get; }

		/// <summary>
		/// Проверка, обслуживает ли поставщик элементы с таким именем поставщика.
		/// </summary>
		bool CheckSupportProviderName(string providerName);

		/// <summary>
		/// Создание контроллера элемента визуализации.
		/// </summary>
		IVisualizationElementController CreateVisualization(ICommandCallerConstructor callerConstructor, VisualizationElementBase element);
	}
}
