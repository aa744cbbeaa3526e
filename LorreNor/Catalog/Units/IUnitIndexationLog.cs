using System.Diagnostics.Contracts;

namespace LorreNor.Catalog.Units
{
	/// <summary>
	/// Представляет лог индексации юнита.
	/// </summary>
	public interface IUnitIndexationLog
	{
		/// <summary>
		/// Добавляет в лог сообщения об ошибки
		/// </summary>
		/// <param name="message">Сообщение</param>
		void AddErrorMessage(string message);

		/// <summary>
		/// Добавляет в лог сообщения о предупреждении.
		/// </summary>
		/// <param name="message">Сообщение.</param>
		void AddWarningMessage(string message);

		/// <summary>
		/// Добавляет в лог сообщения об информации.
		/// </summary>
		/// <param name="message">Сообщение.</param>
		void AddInfoMessage(string message);
	}
}
