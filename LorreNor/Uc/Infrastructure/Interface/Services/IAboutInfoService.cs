using System.Collections.Generic;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Элемент сведений "О программе".
	/// </summary>
	public sealed class AboutInfoItem
	{
		/// <summary>
		/// Наименование.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Значение.
		/// </summary>
		public string Info { get; set; }
	}

	/// <summary>
	/// Группа сведений "О программе".
	/// </summary>
	public sealed class AboutInfoGroup
	{
		private readonly List<AboutInfoItem> items = new List<AboutInfoItem>();

		/// <summary>
		/// Наименование группы.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Элементы группы.
		/// </summary>
		public List<AboutInfoItem> Items
		{
			get { return items; }
		}
	}

	/// <summary>
	/// Сервис сведений "О программе" (предоставляется хостом, необязателен).
	/// </summary>
	public interface IAboutInfoService
	{
		/// <summary>
		/// Группы сведений о программе.
		/// </summary>
		List<AboutInfoGroup> GetAboutInfo();

		/// <summary>
		/// Описание изменений текущей версии.
		/// </summary>
		string HotfixDescription { get; }

		/// <summary>
		/// Отладочные сведения о пользователе.
		/// </summary>
		string GetRawUserInfo();
	}
}
