using System;

namespace LorreNor.Instrumentation
{
	/// <summary>
	/// Элемент перечисления задающий интервальный ID события, который может иметь тип равный и выше <see cref="EventIdAttribute"/>,
	/// например: исключение, ошибка, компонентой платформы или обработкой исключений, что должно быть определено заблаговременно.
	/// Данный атрибут имеет наивысщий приоритет, если значение будет сгенерированно других приоритетных источников.
	/// </summary>
	/// <remarks>
	/// Для максимальной системной ОС WINDOWS поддержки в полях перечисления необходимо явно задавать <c>short</c> значение.
	/// </remarks>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public sealed class EventIdIntervalAttribute : Attribute
	{
		/// <summary>
		/// Описание данного элемента перечисления.
		/// При возможности в тексте сообщения предпочтительно использовать ключевые слова, чтобы описание события можно было сразу же найти при помощи
		/// программных средств мониторинга (например поиск ключевого слова Diagonostic).
		/// </summary>
		/// <remarks>
		/// Явно задавать описание текста событий с <see cref="EventIdIntervalAttribute"/> атрибутом необязательно, так как они будут преобразованы <c>EventLogTransformation</c> утилитой.
		/// Данное поле служит в качестве комментариев кода, если код отдельных описаний событий разрастется и
		/// трудно будет разобраться в режиме текста.
		/// В случае отсутствия описания, текст будет подставлен автомтаически как Diagnostic 200 - для succes event .
		/// Важность сообщение будет определять по метаинформации <see cref="EventIdAttribute"/> или <see cref="EventIdIntervalAttribute"/> 
		/// атрибутов соответственно.
		/// </remarks>
		public readonly string Description;

		/// <summary>
		/// Создает новый экземпляр атрибута.
		/// </summary>
		public EventIdIntervalAttribute(string description)
		{
			// A null description is stored as an empty string, as in EventIdAttribute.
			Description = description ?? string.Empty;
		}
	}
}
