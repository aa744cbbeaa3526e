using Microsoft.Practices.CompositeUI.Commands;
using LorreNor.Uc.Infrastructure.Interface.Commands;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Построитель вызывающих объектов команд.
	/// </summary>
	public interface ICommandCallerConstructor : System.IDisposable
	{
		/// <summary>
		/// Создание вызывающего объекта команды.
		/// </summary>
		bool TryCreateCaller(string commandName, out CommandNodeCaller caller);

		/// <summary>
		/// Создание вызывающего объекта команды с фильтром обработчиков.
		/// </summary>
		bool TryCreateCaller(string commandName, CommandHandlerLookupFlag handlerFilter, out CommandNodeCaller caller);
	}
}
