using System;
using LorreNor.Uc.Infrastructure.Interface.Commands;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Менеджер наборов команд подсистем.
	/// </summary>
	internal interface ICnsManagerInternalService
	{
		/// <summary>
		/// Добавление набора команд подсистемы.
		/// </summary>
		void AddSet(Guid privateSubsystemId, CommandNodeSet commandsSet);

		/// <summary>
		/// Удаление набора команд подсистемы по имени.
		/// </summary>
		void RemoveSet(Guid privateSubsystemId, String setName);

		/// <summary>
		/// Удаление набора команд подсистемы.
		/// </summary>
		void RemoveSet(Guid privateSubsystemId, CommandNodeSet commandsSet);

		/// <summary>
		/// Проверка наличия набора команд подсистемы.
		/// </summary>
		bool ContainsSet(Guid privateSubsystemId, CommandNodeSet commandsSet);
	}
}
