/*
 * Holds an immutable set of the alive configuration versions from one snapshot, along with the
 * newest version overall, the newest local and the newest global version. UpdateVersions never
 * changes the current object. It either returns this unchanged or builds a new composition from a
 * snapshot. Along the way it marks superseded ConfigurationVersionInfo instances as deprecated.
 * Those instances are shared with the previous composition, so its readers see the change. A full
 * rebuild creates new version objects, while an incremental pass reuses the known ones and
 * refreshes their change ids.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanneTra.Configuration
{
	/// <summary>
	/// Состав композиции конфигурации
	///
	/// Тип является потокобезопасным, но только для чтения.
	/// Не является потокобезопасным для добавление новых данных.
	/// Для обновления состава используется <see cref="UpdateVersions"/>
	/// </summary>
	internal sealed class ConfigurationVersionComposition : IReadOnlyCollection<ConfigurationVersionInfo>
	{
		private readonly long iteration;
		private readonly ConfigurationSnapshot configurationSnapshot;
		private readonly ConfigurationVersionInfo lastVersionInfo;
		private readonly ConfigurationVersionInfo lastLocalVersionInfo;
		private readonly ConfigurationVersionInfo lastGlobalVersionInfo;
		/// <summary>
		/// Alive versions sorted ascending by ConfigurationVersionInfo.Compare; this is the
		/// enumeration order.
		/// </summary>
		private readonly List<ConfigurationVersionInfo> versions;
		/// <summary>
		/// Alive versions by key; Count is taken from here.
		/// </summary>
		private readonly Dictionary<ConfigurationVersionKey, ConfigurationVersionInfo> composition;
		
		/// <summary>
		/// Создать пустой состав
		/// </summary>
		/// <param name="iteration">Текущая итерация</param>
		public ConfigurationVersionComposition(long iteration)
		{
			// The snapshot stays null, so the first UpdateVersions call always takes the full
			// rebuild path.
			this.iteration = iteration;
			this.versions = new List<ConfigurationVersionInfo>();
			this.composition = new Dictionary<ConfigurationVersionKey, ConfigurationVersionInfo>();
		}
		
		private ConfigurationVersionComposition(
			long iteration,
			ConfigurationSnapshot configurationSnapshot,
			ConfigurationVersionInfo lastVersionInfo,
			ConfigurationVersionInfo lastLocalVersionInfo,
			ConfigurationVersionInfo lastGlobalVersionInfo,
			Dictionary<ConfigurationVersionKey, ConfigurationVersionInfo> knownComposition,
			Dictionary<ConfigurationVersionKey, ConfigurationVersionInfo> aliveComposition)
		{
			this.iteration = iteration;
			this.lastLocalVersionInfo = lastLocalVersionInfo;
			this.lastGlobalVersionInfo = lastGlobalVersionInfo;
			this.configurationSnapshot = configurationSnapshot;
			this.lastVersionInfo = lastVersionInfo;
			this.versions = new List<ConfigurationVersionInfo>();
			this.composition = new Dictionary<ConfigurationVersionKey, ConfigurationVersionInfo>(aliveComposition.Count);
			
			// Only alive entries are copied, so dead versions from the snapshot are neither
			// counted nor enumerated.
			foreach (var item in aliveComposition)
			{
				this.composition.Add(item.Key, item.Value);
				this.versions.Add(item.Value);
			}

			// Compare orders deprecated versions first, then by source type, Zit and the largest
			// change id, so enumeration goes from oldest to newest.
			this.versions.Sort();
		}

		/// <summary>
		/// Количество версий в составе
		/// </summary>
		public int Count => composition.Count;

		/// <summary>
		/// Данная итерация обновления конфигураций
		/// </summary>
		public long Iteration => iteration;
		
		/// <summary>
		/// Самая последняя версия из состава
		/// </summary>
		public ConfigurationVersionInfo LastVersionInfo => lastVersionInfo;
		
		/// <summary>
		/// Самая последняя локальная версия из состава
		/// </summary>
		public ConfigurationVersionInfo LastLocalVersionInfo => lastLocalVersionInfo;
		
		/// <summary>
		/// Самая последняя глобальная версия из состава
		/// </summary>
		public ConfigurationVersionInfo LastGlobalVersionInfo => lastGlobalVersionInfo;

		/// <summary>
		/// Контрольный снимок композиции конфигурации
		/// </summary>
		public ConfigurationSnapshot ConfigurationSnapshot => configurationSnapshot;

		/// <inheritdoc />
		System.Collections.Generic.IEnumerator<ConfigurationVersionInfo> System.Collections.Generic.IEnumerable<ConfigurationVersionInfo>.
			GetEnumerator() => versions.GetEnumerator();

		/// <inheritdoc />
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() =>
			versions.GetEnumerator();

		/// <summary>
		/// Обновить состав версий без блокирования состава<br/>
		/// ⌛ Желательно для survived вызывать в однопоточном контексте. Так как последовательность обновлений важна.
		/// Этот метод по умолчанию вызывается из общего потока в ConfigurationRuntime.
		/// </summary>
		/// <param name="newIteration">Новый номер обновления</param>
		/// <param name="changeIteration">Итерация, при которой был произведён контрольный снимок для found и newStore</param>
		/// <param name="newConfigurationSnapshot">Полный снимок данных конфигурации</param>
		/// <returns>Объект компрозиции конфигураций</returns>
		public ConfigurationVersionComposition UpdateVersions(
			long newIteration,
			long changeIteration,
			ConfigurationSnapshot newConfigurationSnapshot)
		{
			if (newConfigurationSnapshot == null) throw new System.ArgumentNullException(nameof(newConfigurationSnapshot));

			bool slowUpdate = configurationSnapshot == null;
			if (configurationSnapshot != null)
			{
				// A snapshot with a lower Zit or Zv than the current one is older, and the current
				// composition is kept.
				if (newConfigurationSnapshot.Zit < configurationSnapshot.Zit) return this;
				if (newConfigurationSnapshot.Zv < configurationSnapshot.Zv) return this;
				// If nothing in the snapshot changed and the snapshot was taken at an earlier
				// iteration than the requested one, there is nothing to apply.
				if ((newConfigurationSnapshot.Zit == configurationSnapshot.Zit) &&
				    (newConfigurationSnapshot.Zv == configurationSnapshot.Zv) &&
				    (newConfigurationSnapshot.PrepareTime == configurationSnapshot.PrepareTime) &&
				    (newConfigurationSnapshot.PrepareHash == configurationSnapshot.PrepareHash) &&
				    (changeIteration < newIteration))
					return this;
				
				// A full rebuild is needed when Zit or Lv grew, or when both Zit values are 0 on
				// iteration 1. For example, old Zit 5 and Lv 3 with new Zit 5 and Lv 4 gives a
				// full rebuild, while new Zit 5 and Lv 3 takes the incremental path.
				slowUpdate =
					!((newConfigurationSnapshot.Zit <= configurationSnapshot.Zit) &&
					  (newConfigurationSnapshot.Lv <= configurationSnapshot.Lv)) ||
					((newConfigurationSnapshot.Zit == 0) &&
					 (configurationSnapshot.Zit == 0) &&
					 (iteration == 1));
			}
			
			if (slowUpdate)
			{
				// Полное обновление, если обновились версии извне или это первый вход
				var know = new Dictionary<ConfigurationVersionKey, ConfigurationVersionInfo>();
				var alive = new Dictionary<ConfigurationVersionKey, ConfigurationVersionInfo>();
				
				ConfigurationVersionInfo last = null;
				ConfigurationVersionInfo lastLocal = null;
				ConfigurationVersionInfo lastGlobal = null;
				foreach (var versionInfo in newConfigurationSnapshot.Items)
				{
					var versionKey = versionInfo.VersionKey;
					var storeItem = versionInfo.StoreItem;
					var storeChangeIds = versionInfo.SuccessVersions;
					
					// Inapplicable store items and items without successful versions are left out
					// of both dictionaries.
					if (storeItem.Inapplicable || storeChangeIds.Count == 0)
						continue;

					ConfigurationVersionInfo next;
					// Global versions carry the snapshot's Zit, while local ones get Zit 0 through
					// the shorter constructor, and Compare looks at that Zit.
					if (versionKey.SourceType == ConfigurationSourceType.Global)
					{
						next = new ConfigurationVersionInfo(versionKey, storeItem, newConfigurationSnapshot.Zit, storeChangeIds);
					}
					else
					{
						next = new ConfigurationVersionInfo(versionKey, storeItem, storeChangeIds);
					}

					know.Add(versionKey, next);
					if (next.Alive)
					{
						alive.Add(versionKey, next);
						// last tracks the newest alive version overall, while lastGlobal and
						// lastLocal each track the newest alive version of their own kind.
						if (last == null || last < next)
						{
							last = next;
						}
						if (next.SourceType == ConfigurationSourceType.Global)
						{
							if (lastGlobal == null || lastGlobal < next)
								lastGlobal = next;
						}
						else if (lastLocal == null || lastLocal < next)
						{
							lastLocal = next;
						}
					}
				}

				// Every previous instance is deprecated, because the rebuild replaces all of them
				// with new objects; Compare then ranks them below any live version.
				foreach (var versionInfo in composition.Values)
				{
					versionInfo.SetDeprecated();
				}

				return new ConfigurationVersionComposition(
					newIteration, 
					newConfigurationSnapshot,
					last,
					lastLocal,
					lastGlobal,
					know,
					alive);
			}
			else
			{
				// Обновляем только известные версии
				var know = new Dictionary<ConfigurationVersionKey, ConfigurationVersionInfo>();
				var alive = new Dictionary<ConfigurationVersionKey, ConfigurationVersionInfo>();
				
				ConfigurationVersionInfo last = null;
				ConfigurationVersionInfo lastLocal = null;
				ConfigurationVersionInfo lastGlobal = null;
				foreach (var versionInfo in newConfigurationSnapshot.Items)
				{
					var versionKey = versionInfo.VersionKey;
					var storeItem = versionInfo.StoreItem;
					var storeChangeIds = versionInfo.SuccessVersions;
					
					if (storeItem.Inapplicable || storeChangeIds.Count == 0)
						continue;

					// A version already known by key keeps its instance. UpdateChangeIds throws
					// InvalidOperationException if its store item doesn't match the snapshot's.
					if (!this.composition.TryGetValue(versionKey, out var next))
					{
						ConfigurationVersionInfo builtNext;
						if (versionKey.SourceType == ConfigurationSourceType.Global)
						{
							builtNext = new ConfigurationVersionInfo(
								versionKey,
								storeItem,
								newConfigurationSnapshot.Zit, 
								storeChangeIds);
						}
						else
						{
							builtNext = new ConfigurationVersionInfo(
								versionKey,
								storeItem,
								storeChangeIds);
						}
						
						next = builtNext;
					}
					else
					{
						next.UpdateChangeIds(storeItem, versionInfo.SuccessVersions);
					}

					know.Add(versionKey, next);
					if (next.Alive)
					{
						alive.Add(versionKey, next);
						if (last == null || last < next)
						{
							last = next;
						}
						if (next.SourceType == ConfigurationSourceType.Global)
						{
							if (lastGlobal == null || lastGlobal < next)
								lastGlobal = next;
						}
						else if (lastLocal == null || lastLocal < next)
						{
							lastLocal = next;
						}
					}
				}

				// Known versions absent from the new snapshot are deprecated; reused instances
				// stay as they are.
				foreach (var versionInfo in this.composition.Values)
				{
					if (!know.ContainsValue(versionInfo))
					{
						versionInfo.SetDeprecated();
					}
				}

				return new ConfigurationVersionComposition(
					newIteration, 
					newConfigurationSnapshot,
					last,
					lastLocal,
					lastGlobal,
					know,
					alive);
			}
		}
	}
}
