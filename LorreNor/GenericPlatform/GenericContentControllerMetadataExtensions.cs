namespace LorreNor.GenericPlatform
{
	using System;


	public static class GenericContentControllerMetadataExtensions
	{
		/// <summary>
		/// Создает экземпляр контекста.
		/// </summary>
		/// <param name="controllerMetadata">Метаданные контроллера.</param>
		/// <param name="exception">Исключение, указывающее на причину, по которой не удалось создать и инициализровать контекст.</param>
		/// <returns>Экземпляр контроллера контента.</returns>
		public static GenericContentControllerContext CreateContext(this IGenericContentControllerMetadata controllerMetadata, out Exception exception)
		{
			// The bool result is ignored. On failure the method returns null and the cause is in
			// exception.
			GenericContentControllerContext context = null;

			if (controllerMetadata != null)
			{
				controllerMetadata.TryCreateContext(out context, out exception);
			}
			else
			{
				// This exception is returned, not thrown.
				exception = new NullReferenceException("Не возможно создать контекст, такт объект метаданных не определен.");
			}

			return context;
		}
	}
}
