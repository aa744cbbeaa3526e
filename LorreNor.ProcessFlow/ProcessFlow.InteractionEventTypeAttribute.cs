using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Атрибут для объявления интерактивного события.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
	public sealed class InteractionEventTypeAttribute : Attribute
	{
		/// <summary>
		/// Создает экземпляр <see cref="InteractionEventTypeAttribute"/>.
		/// </summary>
		/// <param name="name">Наименование типа события.</param>
		/// <param name="dataTypeName">Имя типа аргументов.</param>
		/// <param name="minTTL">Минимальное время жизни записи о событии.</param>
		/// <param name="maxTTL">Максимальное время жизни записи о событии.</param>
		public InteractionEventTypeAttribute(string name, string dataTypeName, string minTTL, string maxTTL)
		{
			// The attribute targets the assembly and allows multiple uses, so one assembly can
			// declare several event types, one attribute each.
			this.Name = name;
			this.DataTypeName = dataTypeName;
			// Both TTL values are kept as the raw strings given. No parsing and no check that
			// MinTTL does not exceed MaxTTL is done here.
			this.MinTTL = minTTL;
			this.MaxTTL = maxTTL;
		}

		/// <summary>
		/// Gets наименование события.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets имя типа аргументов.
		/// </summary>
		public string DataTypeName { get; private set; }

		/// <summary>
		/// Gets минимальное время жизни записи о событии.
		/// </summary>
		public string MinTTL { get; private set; }

		/// <summary>
		/// Gets максимальное время жизни записи о событии.
		/// </summary>
		public string MaxTTL { get; private set; }

		/// <summary>
		/// Gets or sets описание события.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets имя поставщика.
		/// </summary>
		public string VendorName { get; set; }

		/// <summary>
		/// Gets or sets версия объявления события.
		/// </summary>
		public string Version { get; set; }
	}
}
