namespace LorreNor.Uc
{
	/// <summary>
	/// Сервис пользовательских настроек, хранимых в файлах.
	/// </summary>
	internal interface IUcSmartOptionsService
	{
		/// <summary>
		/// Получает сохраненные настройки контейнера или добавляет переданный контейнер.
		/// </summary>
		TContainer GetOrAddOptions<TContainer>(TContainer defaultContainer)
			where TContainer : UcSmartOptionsContainer;
	}
}
