namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис события жизненного цикла окна.
	/// </summary>
	/// <remarks>Передача собщений о жизненном цикле окна моуль внешней среды. Публикуемое событие.</remarks>
	public interface IWindowLifecycleService
	{
		/// <summary>
		/// Событие генерируется перед созданием окна.
		/// </summary>
		/// <param name="window">Информация по окну.</param>
		void OnLoading(IUcWindowInfo window);

		/// <summary>
		/// Событие генерируется после создания окна.
		/// </summary>
		/// <param name="window">Информация по окну.</param>
		void OnLoaded(IUcWindowInfo window);

		/// <summary>
		/// Событие генерируется перед закрытием окна.
		/// </summary>
		/// <param name="window">Информация по окну.</param>
		void OnUnloading(IUcWindowInfo window);

		/// <summary>
		/// Событие генерируется после закрытия окна.
		/// </summary>
		/// <param name="window">Информация по окну.</param>
		void OnUnloaded(IUcWindowInfo window);
	}
}
