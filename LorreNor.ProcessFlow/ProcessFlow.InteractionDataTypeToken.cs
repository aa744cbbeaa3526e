using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает токен типа аргументов интерактивного события.
	/// </summary>
	[Serializable]
	public sealed class InteractionDataTypeToken
	{
		/// <summary>
		/// Имя типа аргументов.
		/// </summary>
		private readonly string dataTypeName;

		/// <summary>
		/// Создает экземпляр <see cref="InteractionDataTypeToken"/>.
		/// </summary>
		/// <param name="dataTypeName">Имя типа аргументов.</param>
		public InteractionDataTypeToken(string dataTypeName)
		{
			// Null, empty and whitespace-only names are all refused, and all three surface as
			// ArgumentNullException.
			if (string.IsNullOrWhiteSpace(dataTypeName))
				throw new ArgumentNullException("dataTypeName");

			// The field is readonly, so the token cannot change after construction.
			this.dataTypeName = dataTypeName;
		}

		/// <summary>
		/// Gets имя типа аргументов.
		/// </summary>
		public string DataTypeName
		{
			get { return dataTypeName; }
		}
	}
}
