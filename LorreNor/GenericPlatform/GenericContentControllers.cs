namespace LorreNor.GenericPlatform
{
	using System;


	/// <summary>
	/// Пул метаданных контроллеров контента.
	/// </summary>
	public class GenericContentControllers
	{
		/// <summary>
		/// One dictionary per instance. The static Metadata instance is the shared pool.
		/// </summary>
		readonly GenericMetadataDictionary metadataDictionary;


		/// <summary>
		/// The factory wraps the same global pool, so ContentFactory.Metadata and Metadata are one
		/// object.
		/// </summary>
		static GenericContentControllers()
		{
			Metadata = new GenericContentControllers();
			ContentFactory = new GenericContentControllerContentFactory(Metadata);
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса.
		/// </summary>
		public GenericContentControllers()
		{
			this.metadataDictionary = new GenericMetadataDictionary("GenericContentControllers");
		}


		/// <summary>
		/// Пытается получить ранее зарегистрированный метаданный с указанным именем.
		/// </summary>
		/// <param name="name">Идентификатор метаданных.</param>
		/// <param name="metadata">Найденный экземпляр метаданных, или нулевая ссылка (значение null).</param>
		/// <returns>Значение true: если метаданные найдены.
		/// Значение false: не удалось найти метаданных с данным именем.</returns>
		public static bool TryGetControllerMetadata(string name, out IGenericContentControllerMetadata metadata)
		{
			return GenericContentControllers.Metadata.TryGet(name, out metadata);
		}


		/// <summary>
		/// Позволяет получить глобальный пул метаданных.
		/// </summary>
		public static GenericContentControllers Metadata { get; }

		/// <summary>
		/// Позволяет получить глобальную фабрику контента.
		/// </summary>
		public static GenericContentControllerContentFactory ContentFactory { get; }
		

		internal bool TryGet(string name, out IGenericContentControllerMetadata metadata)
		{
			GenericMetadataContainer performerControlMetadataContainer;

			if (this.metadataDictionary.TryGet(name, out performerControlMetadataContainer))
			{
				// A name that is registered but holds non-controller data also returns false with
				// a null result.
				metadata = performerControlMetadataContainer.DataObject as IGenericContentControllerMetadata;

				return metadata != null;
			}
			else
			{
				metadata = null;

				return false;
			}
		}


		/// <summary>
		/// Регистрирует данные метаданные в пуле.
		/// </summary>
		/// <param name="metadata">Метаданные встраиваемого элемента интерфейса пользователя.</param>
		internal void Register(IGenericContentControllerMetadata metadata)
		{
			if (metadata == null)
			{
				throw new ArgumentNullException("metadata");
			}
			// The container is registered under metadata.Name first, and the data is attached
			// after that.
			GenericMetadataContainer<IGenericContentControllerMetadata> performerControlMetadataContainer = new GenericMetadataContainer<IGenericContentControllerMetadata>(metadata.Name);
			this.metadataDictionary.Register(performerControlMetadataContainer);
			performerControlMetadataContainer.AttachData(metadata);
		}


		/// <summary>
		/// Passed to the dictionary. Whether later calls to Register fail depends on that
		/// dictionary.
		/// </summary>
		internal void MakeReadonly()
		{
			this.metadataDictionary.MakeReadonly();
		}
	}
}
