using System;
using LorreNor.Uc.Cab.Extension;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using JetBrains.Annotations;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Internal form of the command set manager. Each call is attributed to the private id of the
	/// calling subsystem. Enable, disable, show, hide and refresh act only when the named set is
	/// already in the collection. AddSet both adds the set and makes it active.
	/// UpdateControllerCollection fills the given controllers from the elements, using the caller
	/// constructor to build the commands.
	/// </summary>
	[LocalOnly]
	[PublicAPI]
	internal interface IVesManagerInternalService
	{
		/// <summary>
		/// Добавление и установка в активное состояние наборов команд.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, добавившей набор команд.</param>
		/// <param name="commandsSet">Набор добавляемых команд.</param>
		void AddSet(Guid privateSubsystemId, VisualizationControllerCollection commandsSet);

		/// <summary>
		/// Удаление набора команд.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, добавившей набор команд.</param>
		/// <param name="setName">Имя удаляемого набора команд.</param>
		void RemoveSet(Guid privateSubsystemId, string setName);


		/// <summary>
		/// Удаление набора команд.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, добавившей набор команд.</param>
		/// <param name="commandsSet">Удаляемый набор команд.</param>
		void RemoveSet(Guid privateSubsystemId, VisualizationControllerCollection commandsSet);

		/// <summary>
		/// Соответствует ли запись существующим элементам.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, проверившей запись.</param>
		/// <param name="commandsSet">Проверяемая запись.</param>
		bool ContainsSet(Guid privateSubsystemId, VisualizationControllerCollection commandsSet);

		/// <summary>
		/// Включение набора команд, если он присутствует в коллекции.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, установившей включение набора команд.</param>
		/// <param name="setName">Имя набора команд.</param>
		void EnableSet(Guid privateSubsystemId, string setName);

		/// <summary>
		/// Отключение набора команд, если он присутствует в коллекции.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, установившей отключение набора команд.</param>
		/// <param name="setName">Имя набора команд.</param>
		void DisableSet(Guid privateSubsystemId, string setName);

		/// <summary>
		/// Установка видимости набору команд, если он присутствует в коллекции.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, установившей видимость набора команд.</param>
		/// <param name="setName">Имя набора команд.</param>
		void ShowSet(Guid privateSubsystemId, string setName);

		/// <summary>
		/// Установка невидимости набору команд, если он присутствует в коллекции.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, установившей невидимость набора команд.</param>
		/// <param name="setName">Имя набора команд.</param>
		void HideSet(Guid privateSubsystemId, string setName);

		/// <summary>
		/// Обновление набора команд, если он присутствует в коллекции.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор ПС, обновившей набор команд.</param>
		/// <param name="setName">Имя набора команд.</param>
		void RefreshSet(Guid privateSubsystemId, string setName);

		/// <summary>
		/// Обновление записей контроллеров команд.
		/// </summary>
		/// <param name="elements">Добавляемые элементы.</param>
		/// <param name="callerConstructor">Коллекция конструкторов команд.</param>
		/// <param name="controllers">Обновляемая запись контроллеров команд.</param>
		void UpdateControllerCollection(VisualizationElementCollection elements, ICommandCallerConstructor callerConstructor,VisualizationControllerCollection controllers);
	}
}
