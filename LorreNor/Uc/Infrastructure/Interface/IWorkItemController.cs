namespace LorreNor.Uc.Infrastructure.Interface
{
	/// <summary>
	/// Контроллер рабочего элемента.
	/// </summary>
	public interface IWorkItemController
	{
		/// <summary>
		/// Вызывается после построения рабочего элемента.
		/// </summary>
		void Run();
	}
}
