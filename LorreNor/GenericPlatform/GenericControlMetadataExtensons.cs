namespace LorreNor.GenericPlatform
{
    using System;


    public static class GenericControlMetadataExtensons
    {
        /// <summary>
        /// Создает экземпляр контекста.
        /// </summary>
        /// <param name="controllerMetadata">Метаданные контроллера.</param>
        /// <param name="exception">Исключение, указывающее на причину, по которой не удалось создать и инициализровать контекст.</param>
        /// <returns>Экземпляр контроллера контента.</returns>
        public static GenericControlContext CreateContext(this IGenericControlMetadata controllerMetadata, out Exception exception)
        {
            // The bool result is ignored, so the caller must treat a null return as failure and
            // read exception.
            GenericControlContext context = null;

            if (controllerMetadata != null)
            {
                controllerMetadata.TryCreateContext(out context, out exception);
            }
            else
            {
                exception = new NullReferenceException("Не возможно создать контекст, такт объект метаданных не определен.");
            }

            return context;
        }
    }
}
