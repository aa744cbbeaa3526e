using System;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Метаданные по конструктору контрола. Т.к. контролов в системе может быть очень много, то только контекст этих контролов подгружается в память (Не сам контрол)
	/// </summary>
	public interface IGenericControlMetadata
	{
		/// <summary>
		/// Имя контрола
		/// Пример "Сводка по протоколу"
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Описание контрола
		/// Пример "Данный контрол предназнчен для формирования сводки по протоколу как по документу ГК-ДПЗ"
		/// </summary>
		string Description { get; }

		/// <summary>
		/// Тип контекста, с которым контрола создается
		/// </summary>
		Type ContextType { get; }

		/// <summary>
		/// Создает контекст контрола (этот контекст в дальнейшем будет использоваться для создания самого контрола).
		/// </summary>
		/// <param name="controlContext"></param>
		/// <returns></returns>
		bool TryCreateContext(out GenericControlContext controlContext, out Exception exception);
	}
}
