using System;
using System.Diagnostics;

namespace LanneTra.Configuration
{
	/// <summary>
	/// Ключ версии конфигурации
	/// </summary>
	[DebuggerDisplay("{sourceType}[{storeItemKey}][{lastExtensionsId}")]
	internal readonly struct ConfigurationVersionKey : IEquatable<ConfigurationVersionKey>
	{
		private readonly ConfigurationSourceType sourceType;
		private readonly string storeItemKey;
		private readonly string lastExtensionsId;
		
		/// <summary>
		/// Создать ключ
		/// </summary>
		/// <param name="sourceType">Тип источника</param>
		/// <param name="storeItemKey">Ключ хранилища конфигурации</param>
		/// <param name="lastExtensionsId">Идентификатор расширения</param>
		public ConfigurationVersionKey(ConfigurationSourceType sourceType, string storeItemKey, string lastExtensionsId)
		{
			this.sourceType = sourceType;
			this.storeItemKey = storeItemKey;
			this.lastExtensionsId = lastExtensionsId;
		}

		/// <summary>
		/// Перегрузка операции <see cref="object.Equals(object, object)" />
		/// </summary>
		public static bool operator==(ConfigurationVersionKey left, ConfigurationVersionKey right) => left.Equals(right);
		
		/// <summary>
		/// Перегрузка операции <see cref="object.Equals(object, object)" />
		/// </summary>
		public static bool operator!=(ConfigurationVersionKey left, ConfigurationVersionKey right) => !left.Equals(right);

		/// <summary>
		/// Тип источника
		/// </summary>
		public ConfigurationSourceType SourceType => sourceType;
		
		/// <summary>
		/// Ключ хранилища конфигурации
		/// </summary>
		public string StoreItemKey => storeItemKey;
		
		/// <summary>
		/// Идентификатор расширения
		/// </summary>
		public string ExtensionsId => lastExtensionsId;

		/// <inheritdoc />
		public bool Equals(ConfigurationVersionKey other) => 
			this.sourceType == other.sourceType &&
			string.Equals(this.storeItemKey, other.storeItemKey, StringComparison.Ordinal) &&
			string.Equals(this.lastExtensionsId, other.lastExtensionsId, StringComparison.Ordinal);

		/// <inheritdoc />
		public override bool Equals(object obj) => obj is ConfigurationVersionKey key && Equals(key);

		/// <inheritdoc />
		public override int GetHashCode()
		{
			unchecked
			{
				// The source type is part of equality and of the hash, so the same store key and
				// extension under different source types are separate versions.
				var hashCode = (int)this.sourceType;
				// Null strings hash to 0 and compare equal to other nulls ordinally.
				// string.GetHashCode is process-specific, so these hashes must not be persisted.
				hashCode = (hashCode * 397) ^ (this.storeItemKey != null ? this.storeItemKey.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (this.lastExtensionsId != null ? this.lastExtensionsId.GetHashCode() : 0);
				return hashCode;
			}
		}
	}
}
