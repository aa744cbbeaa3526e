using LorreNor.Catalog;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Представляет базовый класс контроллера для пользовательских задач.
	/// </summary>
	public abstract class GenericUserTaskController
	{
		/// <summary>
		/// Set by the platform after construction; GenericUserTaskNode.GetDescriptor casts it to
		/// string.
		/// </summary>
		internal CatalogAddress Address { get; set; }

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="GenericUserTaskController" />.
		/// </summary>
		protected GenericUserTaskController()
		{ }
	}
}
