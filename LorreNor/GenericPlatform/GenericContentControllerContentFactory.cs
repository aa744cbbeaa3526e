namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Фабрика контента, предоставляющая доступ к пулу метаданных контроллеров.
	/// </summary>
	public sealed class GenericContentControllerContentFactory
	{
		/// <summary>
		/// Инициализирует новый экземпляр класса.
		/// </summary>
		/// <param name="metadata">Пул метаданных.</param>
		internal GenericContentControllerContentFactory(GenericContentControllers metadata)
		{
			// Holds a reference to the pool, not a copy, so later registrations are visible
			// through it.
			this.Metadata = metadata;
		}


		/// <summary>
		/// Gets the metadata.
		/// </summary>
		/// <value>
		/// Пул метаданных.
		/// </value>
		public GenericContentControllers Metadata { get; }
	}
}
