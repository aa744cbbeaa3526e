#nullable enable

using LorreNor.GenericPlatform.Automation;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Контекст контрола
	/// </summary>
	public class GenericControlContext : GenericContext
	{
		private readonly SharedContextAdapter sharedContextAdapter;
		private readonly PrivateContextAdapter privateContextAdapter;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="contextName">Наименование контрола</param>
		public GenericControlContext(string contextName)
			: base(contextName, new NamedParameters(), new NamedParameters())
		{
			// The adapters wrap the same NamedParameters instances the base stored, so
			// SharedContext and SharedParameters always reflect one another.
			sharedContextAdapter = new SharedContextAdapter(contextName, SharedParameters);
			privateContextAdapter = new PrivateContextAdapter(contextName, PrivateParameters);
		}

		/// <summary>
		/// Наименование
		/// </summary>
		public string ControlName => ContextName;

		/// <summary>
		/// Открытые данные для всех потребителей контекста контрола
		/// </summary>
		public IGenericSharedContext SharedContext => sharedContextAdapter;

		/// <summary>
		/// Закрытые данные контрола
		/// </summary>
		public IGenericPrivateContext PrivateContext => privateContextAdapter;
	}
}
