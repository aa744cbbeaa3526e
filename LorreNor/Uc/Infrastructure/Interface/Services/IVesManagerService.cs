using LorreNor.Uc.Infrastructure.Interface.Commands;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Public command set manager for a single subsystem. It mirrors the internal service but takes
	/// no subsystem id, so the calling subsystem is implied. Operations by name apply only to sets
	/// already present, and AddSet makes the added set active. This public contract has no
	/// RefreshSet.
	/// </summary>
	public interface IVesManagerService
	{
		/// <summary>
		/// Добавление и установка в активное состояние наборов команд.
		/// </summary>		
		/// <param name="commandsSet">Набор добавляемых команд.</param>
		void AddSet(VisualizationControllerCollection commandsSet);

		/// <summary>
		/// Удаление набора команд.
		/// </summary>		
		/// <param name="setName">Имя удаляемого набора команд.</param>
		void RemoveSet(string setName);
		
		/// <summary>
		/// Удаление набора команд.
		/// </summary>		
		/// <param name="commandsSet">Удаляемый набор команд.</param>
		void RemoveSet(VisualizationControllerCollection commandsSet);

		/// <summary>
		/// Соответствует ли запись существующим элементам.
		/// </summary>		
		/// <param name="commandsSet">Проверяемая запись.</param>
		bool ContainsSet(VisualizationControllerCollection commandsSet);

		/// <summary>
		/// Включение набора команд, если он присутствует в коллекции.
		/// </summary>		
		/// <param name="setName">Имя набора команд.</param>
		void EnableSet(string setName);

		/// <summary>
		/// Отключение набора команд, если он присутствует в коллекции.
		/// </summary>		
		/// <param name="setName">Имя набора команд.</param>
		void DisableSet(string setName);

		/// <summary>
		/// Установка видимости набору команд, если он присутствует в коллекции.
		/// </summary>		
		/// <param name="setName">Имя набора команд.</param>
		void ShowSet(string setName);

		/// <summary>
		/// Установка невидимости набору команд, если он присутствует в коллекции.
		/// </summary>		
		/// <param name="setName">Имя набора команд.</param>
		void HideSet(string setName);
	}
}
