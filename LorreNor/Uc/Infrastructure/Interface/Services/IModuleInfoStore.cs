namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Хранилище описания модулей (профиля решения).
	/// </summary>
	public interface IModuleInfoStore
	{
		/// <summary>
		/// Расположение хранилища.
		/// </summary>
		string StoreLocation { get; set; }

		/// <summary>
		/// XML со списком модулей или null, если он недоступен.
		/// </summary>
		string GetModuleListXml();
	}
}
