/*
 * Holds the service provider for a UI unit. The constructor rejects null, and the provider is
 * exposed only inside the assembly, through the internal ServiceProvider property.
 */
#nullable enable

using System;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Контекст UI-юнита
	/// </summary>
	public sealed class UiUnitContext
	{
		private readonly IServiceProvider serviceProvider;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="serviceProvider">Провайдер сервисов</param>
		public UiUnitContext(IServiceProvider serviceProvider)
		{
			if (null == serviceProvider)
				throw new ArgumentNullException(nameof(serviceProvider));

			this.serviceProvider = serviceProvider;
		}

		internal IServiceProvider ServiceProvider => serviceProvider;
	}
}
