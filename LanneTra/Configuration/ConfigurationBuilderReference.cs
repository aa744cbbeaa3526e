namespace LanneTra.Configuration
{
	/// <summary>
	///     Ссылка на построитель конфигурации. 
	///     В коллекции запоминаемых объектов конфигурации для конкретного построителя присутствует только слабая ссылка, 
	///     что не блокирует сборщик мусора.
	/// </summary>
	internal sealed class ConfigurationBuilderReference
	{
		/// <summary>
		/// This strong reference keeps the builder alive for as long as the reference object is
		/// reachable.
		/// </summary>
		private readonly ConfigurationBuilder builder;

		/// <summary>
		///     Создание ссылки на объект конфигурации.
		/// </summary>
		/// <param name="builder">Построитель конфигурации.</param>
		public ConfigurationBuilderReference(ConfigurationBuilder builder)
		{
			// Null is not checked here.
			this.builder = builder;
		}

		/// <summary>
		///     Построитель конфигурации.
		/// </summary>
		public ConfigurationBuilder Builder => builder;
	}
}
