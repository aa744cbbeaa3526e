using System;
using System.Drawing;
using LorreNor.Navigator.Properties;

namespace LorreNor.Navigator
{
	/// <summary>
	/// Определяет порядок сортировки элементов в таблице многомерного списка
	/// </summary>
	public sealed class SortOrderDescription
	{
		/// <summary>
		/// Возвращает имя элемента управления порядком сортировки
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Возвращает название порядка сортировки
		/// </summary>
		public string Caption { get; private set; }

		/// <summary>
		/// Возвращает изображение, отражающее порядок сортировки
		/// </summary>
		public Bitmap Image { get; private set; }

		private SortOrderDescription(string name, string caption, Bitmap image)
		{
			this.Name = name;
			this.Caption = caption;
			this.Image = image;
		}

		/// <summary>
		/// Возвращает описание порядка сортировки - по возрастанию
		/// </summary>
		public static SortOrderDescription Asc
		{
			// Each access builds a new instance, so two descriptions are never the same reference;
			// compare them by Name.
			get { return new SortOrderDescription("asc", "по возрастанию", Resources.imgSort_16_1); }
		}

		/// <summary>
		/// Возвращает описание порядка сортировки - по убыванию
		/// </summary>
		public static SortOrderDescription Desc
		{
			get { return new SortOrderDescription("desc", "по убыванию", Resources.imgSort_16_2); }
		}

		/// <summary>
		/// Возвращает описание порядка сортировки - отсутствует
		/// </summary>
		public static SortOrderDescription None
		{
			// None has no image, so callers must handle a null Image.
			get { return new SortOrderDescription("none", "(без сортировки)", null); }
		}

		/// <summary>
		/// Возвращает описание следующего порядка сортировки по имени
		/// </summary>
		/// <param name="name">Имя порядка сортировки</param>
		/// <returns>
		/// По возрастанию, если указано none
		/// По убыванию, если указано asc
		/// По умолчанию, если указано desc
		/// </returns>
		public static SortOrderDescription Next(string name)
		{
			// The cycle is none → asc → desc → none, and a null or empty name counts as none.
			// Unlike GetByName, the name is not trimmed, so " asc" throws here.
			return string.IsNullOrEmpty(name) || name == "none" ? Asc 
				: name == "asc" ? Desc
				: name == "desc" ? SortOrderDescription.None
				: throw new InvalidOperationException(string.Format("Неизвестный вид сортировки: {0}", name));
		}

		/// <summary>
		/// Возвращает описание порядка сортировки по имени
		/// </summary>
		/// <param name="name">Имя порядка сортировки</param>
		/// <returns>
		/// По умолчанию, если указано none
		/// По возрастанию, если указано asc
		/// По убыванию, если указано desc
		/// </returns>
		public static SortOrderDescription GetByName(string name)
		{
			// Null or empty means none; other input is trimmed, but the match stays
			// case-sensitive, so "ASC" throws.
			string sortOrder = string.IsNullOrEmpty(name) ? "none" : name.Trim();
			return sortOrder == "none" ? None
				: sortOrder == "asc" ? Asc
				: sortOrder == "desc" ? Desc
				: throw new InvalidOperationException(string.Format("Неизвестный вид сортировки: {0}", name));
		}
	}
}
