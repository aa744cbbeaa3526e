using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;


namespace LanneTra.Configuration
{
	/// <summary>
	/// Информация о версии конфигурации
	///
	/// Тип является потокобезопасным
	/// </summary>
	[DebuggerDisplay("{SourceType}: ({zit}): {string.Join(\", \", actualChangeIds)})")]
	public sealed class ConfigurationVersionInfo : IComparable<ConfigurationVersionInfo>, IComparable
	{
		/// <summary>
		/// Shared across all instances and raised with Interlocked, so LocalVersionId values are
		/// unique and increase within the process.
		/// </summary>
		private static long idCounter = 0;
		private readonly long id;
		private readonly long zit;
		private readonly ConfigurationVersionKey versionKey;
		private readonly ConfigurationStoreItem storeItem;
		private readonly ConfigurationBuilder configuration;
		private ConfigurationVersionToken token;
		/// <summary>
		/// The sets are never changed after they are published. UpdateChangeIds builds new sets and
		/// swaps the references, so readers see either the old set or the new one, never a
		/// half-filled set.
		/// </summary>
		private volatile HashSet<long> knownChangeIds;
		private volatile HashSet<long> actualChangeIds;
		private volatile HashSet<long> tokenChangeIds;
		private volatile bool alive;
		private long maxChangeId;
		private bool isDeprecated;

		private ConfigurationVersionInfo()
		{
			this.id = Interlocked.Increment(ref ConfigurationVersionInfo.idCounter);
			this.zit = 0;
			this.token = new ConfigurationVersionToken(ConfigurationSourceType.Undefined, this.zit, Array.Empty<long>());
			this.versionKey = new ConfigurationVersionKey(ConfigurationSourceType.Undefined, string.Empty, string.Empty);
			this.tokenChangeIds = new HashSet<long>();
			this.knownChangeIds = new HashSet<long>();
			this.actualChangeIds = new HashSet<long>();
			this.storeItem = ConfigurationStoreItem.Empty;
			this.maxChangeId = long.MinValue;
			this.configuration = new ConfigurationBuilder(this, this.storeItem.Data);
		}
		
		internal ConfigurationVersionInfo(
			ConfigurationVersionKey versionKey,
			ConfigurationStoreItem storeItem,
			long zit,
			HashSet<long> changeIds)
		{
			this.versionKey = versionKey;
			this.storeItem = storeItem ?? throw new ArgumentNullException(nameof(storeItem));
			this.zit = zit;
			this.maxChangeId = long.MinValue;
			this.tokenChangeIds = new HashSet<long>();
			this.actualChangeIds = new HashSet<long>();
			this.knownChangeIds = new HashSet<long>();
			// An empty changeIds set makes the version not alive and leaves maxChangeId at
			// long.MinValue.
			this.alive = changeIds.Count > 0;
			foreach (var changeId in changeIds)
			{
				// Negative change ids count as known and actual and can set maxChangeId, but they
				// are kept out of the token. Example: ids {3, -1} give token {3}, actual {3, -1}
				// and max 3.
				if (changeId >= 0)
					this.tokenChangeIds.Add(changeId);
				
				this.actualChangeIds.Add(changeId);
				this.knownChangeIds.Add(changeId);
				if (changeId > this.maxChangeId)
					this.maxChangeId = changeId;
			}

			this.token = new ConfigurationVersionToken(this.versionKey.SourceType, this.zit, this.tokenChangeIds.ToArray());
			this.id = Interlocked.Increment(ref ConfigurationVersionInfo.idCounter);
			this.configuration = new ConfigurationBuilder(this, this.storeItem.Data);
		}

		internal ConfigurationVersionInfo(
			ConfigurationVersionKey versionKey,
			ConfigurationStoreItem storeItem,
			HashSet<long> changeIds)
			: this(versionKey, storeItem, 0, changeIds)
		{
		}
		
		/// <summary>
		/// Неопределённая версия
		/// </summary>
		public static readonly ConfigurationVersionInfo Undefined = new ConfigurationVersionInfo();

		/// <summary>
		/// Сравнить две версии между собой
		/// </summary>
		/// <param name="left">Левая версия</param>
		/// <param name="right">Правая версия</param>
		/// <returns>
		/// Отрицательное, если <paramref name="left"/> меньше <paramref name="right"/>,
		/// Ноль если версии равны
		/// Положительное, если <paramref name="left"/> больше <paramref name="right"/>
		/// </returns>
		public static int Compare(ConfigurationVersionInfo left, ConfigurationVersionInfo right)
		{
			if (right == null)
			{
				return left == null ? 0 : 1;
			}

			if (left == null)
			{
				return -1;
			}

			// Deprecated versions always order below live ones. Among deprecated versions the
			// source type is ignored, and only zit and then maxChangeId decide the order.
			if (left.isDeprecated)
			{
				if (right.isDeprecated)
				{
					var compare = left.zit.CompareTo(right.zit);
					if (compare == 0)
						compare = left.maxChangeId.CompareTo(right.maxChangeId);

					return compare;
				}

				return -1;
			}
			
			if (right.isDeprecated)
			{
				return 1;
			}

			// Live versions are ordered by source type first, so any version of a higher source
			// type is newer regardless of zit. Within the same type, zit decides, and maxChangeId
			// breaks ties.
			int compareType = left.versionKey.SourceType.CompareTo(right.versionKey.SourceType);
			if (compareType != 0)
				return compareType;
			
			int compareZit = left.zit.CompareTo(right.zit);
			if (compareZit == 0) 
				compareZit = left.maxChangeId.CompareTo(right.maxChangeId);
			
			return compareZit;
		}

		/// <summary>
		/// Перегрузка оператора "меньше"
		/// </summary>
		public static bool operator <(ConfigurationVersionInfo left, ConfigurationVersionInfo right) => 
			Comparer<ConfigurationVersionInfo>.Default.Compare(left, right) < 0;

		/// <summary>
		/// Перегрузка оператора "больше"
		/// </summary>
		public static bool operator >(ConfigurationVersionInfo left, ConfigurationVersionInfo right) => 
			Comparer<ConfigurationVersionInfo>.Default.Compare(left, right) > 0;

		/// <summary>
		/// Перегрузка оператора "меньше или равно"
		/// </summary>
		public static bool operator <=(ConfigurationVersionInfo left, ConfigurationVersionInfo right) => 
			Comparer<ConfigurationVersionInfo>.Default.Compare(left, right) <= 0;

		/// <summary>
		/// Перегрузка оператора "больше или равно"
		/// </summary>
		public static bool operator >=(ConfigurationVersionInfo left, ConfigurationVersionInfo right) => 
			Comparer<ConfigurationVersionInfo>.Default.Compare(left, right) >= 0;

		/// <summary>
		/// Область приложения
		/// </summary>
		public ApplicationScope Application => storeItem.ApplicationScope;
		
		/// <summary>
		/// Имя приложения
		/// </summary>
		public string AppName => storeItem?.ApplicationScope?.Name;
		
		/// <summary>
		/// Версия приложения
		/// </summary>
		public string AppVersion => storeItem?.ApplicationScope?.Version;
		
		/// <summary>
		/// Тип источника
		/// </summary>
		public ConfigurationSourceType SourceType => versionKey.SourceType;
		
		/// <summary>
		/// Идентификатор расширения в строке
		/// </summary>
		public string ExtensionsId => versionKey.ExtensionsId;

		/// <summary>
		/// Версия Zit, полученная при синхронизации конфигурации с сервером
		/// </summary>
		public long Zit => zit;

		/// <summary>
		/// Версия конфигурации как токен
		/// </summary>
		public ConfigurationVersionToken Version => token;

		/// <summary>
		/// Устарела ли данная версия
		/// </summary>
		public bool Deprecated => isDeprecated || storeItem.Inapplicable;
		
		/// <summary>
		/// Содержит ли данная версия актуальные данные
		/// </summary>
		public bool Alive => alive;

		/// <summary>
		/// Контрольный снимок версии
		/// </summary>
		internal ConfigurationStoreItem StoreItem => storeItem;
		
		/// <summary>
		/// Уникальный идентификатор версии в рамках процесса
		/// </summary>
		internal long LocalVersionId => id;
		
		/// <summary>
		/// Данные конфигурации
		/// </summary>
		internal ConfigurationBuilder Builder => configuration;

		/// <summary>
		/// Пометить данные конфигурации как устаревшие
		/// </summary>
		internal void SetDeprecated()
		{
			this.isDeprecated = true;
		}
		
		/// <summary>
		/// Обновить список корректных версий конфигурации в сочетании с приложением
		/// </summary>
		/// <param name="checkStoreItem">Контрольный снимок для проверки обновлений</param>
		/// <param name="changeIds">Обновлённый список из хранилища</param>
		internal void UpdateChangeIds(ConfigurationStoreItem checkStoreItem, HashSet<long> changeIds)
		{
			// This is a reference comparison: the update is only accepted for the same store item
			// instance.
			if (storeItem != checkStoreItem)
				throw new InvalidOperationException("Данная версия принадлежит другому приложению.");

			var newMaxChangeId = long.MinValue;
			var newTokenChangeIds = new HashSet<long>();
			var newActualChangeIds = new HashSet<long>();
			// Known ids only ever accumulate across updates, while actual ids are replaced.
			// HasHistory therefore still matches ids that were later withdrawn.
			var newKnownChangeIds = new HashSet<long>(knownChangeIds);
			foreach (var changeId in changeIds)
			{
				if (changeId >= 0)
					newTokenChangeIds.Add(changeId);
				
				newActualChangeIds.Add(changeId);
				newKnownChangeIds.Add(changeId);
				
				if (changeId > newMaxChangeId)
					newMaxChangeId = changeId;
			}

			// The fields are assigned one after another with no lock. A concurrent reader can
			// briefly see a new token alongside the old sets, or the reverse.
			token = new ConfigurationVersionToken(versionKey.SourceType, zit, newTokenChangeIds.ToArray());
			actualChangeIds = newActualChangeIds;
			knownChangeIds = newKnownChangeIds;
			tokenChangeIds = newTokenChangeIds;
			alive = changeIds.Count > 0;
			Interlocked.Exchange(ref maxChangeId, newMaxChangeId);
		}

		/// <inheritdoc />
		public int CompareTo(ConfigurationVersionInfo other) => ConfigurationVersionInfo.Compare(this, other);
		
		/// <inheritdoc />
		public int CompareTo(object obj) => ConfigurationVersionInfo.Compare(this, obj as ConfigurationVersionInfo);

		/// <summary>
		/// Есть ли история между данной и другой версией конфигурации
		/// </summary>
		/// <param name="other">Другая версия</param>
		/// <returns>true, если есть история обновлений между данной и другой версией конфигурации</returns>
		public bool HasHistory(ConfigurationVersionToken other)
		{
			// Tokens with a different Zit never match. Otherwise any single shared change id is
			// enough, and an empty token always returns false.
			if (this.zit != other.Zit) return false;
			var known = this.knownChangeIds;
			foreach (var changeId in other)
			{
				if (known.Contains(changeId)) return true;
			}

			return false;
		}
		
		/// <summary>
		/// Совпадает ли данная версия с другой версией конфигурации
		/// </summary>
		/// <param name="other">Другая версия</param>
		/// <returns>true, если данная версия актуальна для другой версии</returns>
		public bool HasActual(ConfigurationVersionToken other)
		{
			// Unlike HasHistory, this checks only the current actual ids, so ids dropped by the
			// latest update no longer match.
			if (this.zit != other.Zit) return false;
			var actual = this.actualChangeIds;
			foreach (var changeId in other)
			{
				if (actual.Contains(changeId)) return true;
			}

			return false;
		}
	}
}
