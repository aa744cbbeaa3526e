using System;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	/// <summary>
	/// Проверка значения настройки.
	/// </summary>
	/// <typeparam name="T">Тип проверяемого значения.</typeparam>
	/// <param name="item">Проверяемая настройка.</param>
	/// <param name="value">Значение.</param>
	/// <param name="message">Сообщение об ошибке проверки.</param>
	public delegate Boolean Validator<T>(IDefaultOptionItem item, T value, out String message);

	/// <summary>
	/// Обработчик изменения настройки.
	/// </summary>
	public delegate void ChangeOptionEventHandler(object sender, OptionsDataContextEventArgs e);

	/// <summary>
	/// Настройка со значением по умолчанию, описанием и проверкой.
	/// </summary>
	public interface IDefaultOptionItem
	{
		/// <summary>
		/// Имя настройки.
		/// </summary>
		String Name { get; }

		/// <summary>
		/// Описание настройки.
		/// </summary>
		String Description { get; }

		/// <summary>
		/// Наименование настройки для пользователя.
		/// </summary>
		String UfName { get; }

		/// <summary>
		/// Политики настройки.
		/// </summary>
		IPolicyContainer Policy { get; }

		/// <summary>
		/// Параметры редактора настройки.
		/// </summary>
		OptionEditorSettings EditorSettings { get; }

		/// <summary>
		/// Преобразование значения в строку.
		/// </summary>
		String Serializer(IDataContextItem item);

		/// <summary>
		/// Преобразование строки в значение.
		/// </summary>
		IDataContextItem Deserializer(String stringValue);

		/// <summary>
		/// Проверка строкового представления значения.
		/// </summary>
		Boolean Validate(String stringValue, out String message);

		/// <summary>
		/// Проверка значения.
		/// </summary>
		Boolean Validate(Object itemValue, out String message);
	}
}
