using System;
#if SERVUCE_CONTRACTS
using LanneTra.ServiceContracts;
#endif

namespace LorreNor.Shared
{
	/// <summary>
	/// Null-Object для <see cref="IServiceProvider"/>, который никогда не возвращает сервисов.
	/// </summary>
	internal sealed class NullServiceProvider : IServiceProvider
	{
		/// <summary>
		/// Нулевой провайдер
		/// </summary>
		public static readonly NullServiceProvider NullProvider = new NullServiceProvider();

		private NullServiceProvider()
		{ }

		/// <summary>
		/// Получить сервис указанного типа
		/// </summary>
		/// <param name="serviceType">
		/// Тип сервиса, который нужно получить
		/// </param>
		/// <returns>
		/// Всегда <c>null</c>
		/// </returns>
		object IServiceProvider.GetService(Type serviceType)
		{
			return null;
		}
	}
}
