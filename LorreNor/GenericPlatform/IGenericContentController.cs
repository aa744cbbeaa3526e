using System;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// <para>Элемент, управляющий отображаемым контентом</para>
	/// <para>Методы будут вызываться в указанном порядке:
	/// 1. Конструктор
	/// 2. <seealso cref="Initialize(IGenericContentControllerEnvironment environment)"/> Можно переопределять множество раз
	/// 3. <seealso cref="CreateBuilder(object content)"/> Обяательно для обновления содержимого. Даже если просто на null. Иначе генерируется исключение
	/// 4. <seealso cref="ApplyFinalContent(object oldContent, object newContent)"/> Вызывается для "финального" вызова
	/// 5. <seealso cref="Reset()"/> Сбрасывает интерфейс. Вызываеться в случае, когда контроллер используется повторно.
	/// </para>
	/// </summary>
	public interface IGenericContentController : IDisposable
	{
		/// <summary>
		/// Метод, вызываемый после инстанцирования данного объекта
		/// </summary>
		/// <param name="environment">Окружение, для формирования отображаемой модели</param>
		void Initialize(IGenericContentControllerEnvironment environment);

		/// <summary>
		/// Метод формирования объекта для построителя отображаемой модели
		/// </summary>
		/// <param name="content">Отображаемый контент</param>
		/// <returns>Построитель отображаемого контента</returns>
		GenericContentBuilder CreateBuilder(object content);

		/// <summary>
		/// Метод, который потребуется вызвать после того, как отображаемый контент был добавлен в дерево
		/// </summary>
		/// <param name="oldContent">Устаревшее состояние контента</param>
		/// <param name="newContent">Новое состояние контента</param>
		void ApplyFinalContent(object oldContent, object newContent);

		/// <summary>
		/// Сброс окружения
		/// </summary>
		void Reset();
	}
}
