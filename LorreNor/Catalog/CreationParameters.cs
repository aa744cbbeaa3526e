using System;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Параметры создания экземпляра элемента каталога (аргументы конструктора).
	/// </summary>
	public sealed class CreationParameters
	{
		/// <summary>
		/// Параметры по умолчанию: без аргументов.
		/// </summary>
		public static readonly CreationParameters Default = new CreationParameters(new object[0]);

		/// <summary>
		/// Создает параметры с указанными аргументами конструктора.
		/// </summary>
		public CreationParameters(object[] arguments)
		{
			this.Arguments = arguments ?? throw new ArgumentNullException(nameof(arguments));
		}

		/// <summary>
		/// Аргументы конструктора создаваемого объекта.
		/// </summary>
		public object[] Arguments { get; }
	}
}
