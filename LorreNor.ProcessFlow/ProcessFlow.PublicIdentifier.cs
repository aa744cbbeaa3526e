using System;
using LorreNor.GenericPlatform;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Публичный идентификатор: пара ключей (ключ метаданных, ключ единицы) в формате <see cref="Guid"/>.
	/// Байты 0-7 - ключ метаданных, 8-15 - ключ единицы (little-endian); тип идентификатора - младший байт ключа единицы.
	/// </summary>
	[Serializable]
	internal struct PublicIdentifier
	{
		private readonly long metadataKey;
		private readonly long unitKey;

		public PublicIdentifier(long metadataKey, long unitKey)
		{
			this.metadataKey = metadataKey;
			this.unitKey = unitKey;
		}

		public PublicIdentifier(Guid value)
		{
			byte[] b = value.ToByteArray();
			metadataKey = BitConverter.ToInt64(b, 0);
			unitKey = BitConverter.ToInt64(b, 8);
		}

		/// <summary>
		/// Ключ метаданных (модели, шага, задания).
		/// </summary>
		public long MetadataKey
		{
			get { return metadataKey; }
		}

		/// <summary>
		/// Ключ единицы (экземпляра).
		/// </summary>
		public long UnitKey
		{
			get { return unitKey; }
		}

		/// <summary>
		/// Тип идентификатора.
		/// </summary>
		public IdentifierType IdentifierType
		{
			get { return (IdentifierType)(byte)(unitKey & 255L); }
		}

		public static implicit operator Guid(PublicIdentifier pid)
		{
			byte[] b = new byte[16];
			Array.Copy(BitConverter.GetBytes(pid.metadataKey), 0, b, 0, 8);
			Array.Copy(BitConverter.GetBytes(pid.unitKey), 0, b, 8, 8);
			return new Guid(b);
		}
	}
}
