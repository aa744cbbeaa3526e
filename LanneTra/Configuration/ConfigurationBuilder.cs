using System;
using System.Collections.Generic;
using System.Threading;

namespace LanneTra.Configuration
{
	/// <summary>
	///     Построитель конфигурационных объектов.
	/// </summary>
	public sealed class ConfigurationBuilder
	{
		/// <summary>
		/// The counter is shared by all builders, so ids are unique within the process and start at
		/// 1.
		/// </summary>
		private static long scopeIdCounter;

		private readonly long builderId;
		private readonly object syncObject;
		private readonly ConfigurationVersionInfo versionInfo;
		private readonly ConfigurationData configurationData;
		private readonly WeakReference<ConfigurationBuilderReference> weakBuilderReference;

		/// <summary>
		/// Null means memoisation is off; GetOrBuild then builds a fresh object on every call and
		/// IsAlive depends only on the weak reference.
		/// </summary>
		private volatile ConfigurationDeclaration[] declarations;

		/// <summary>
		///     Создание построителя.
		/// </summary>
		/// <param name="versionInfo">Информация о версии и идентификаторе БИПС.</param>
		/// <param name="configurationData">Данные конфигурации.</param>
		internal ConfigurationBuilder(ConfigurationVersionInfo versionInfo, ConfigurationData configurationData)
		{
			this.versionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
			this.configurationData = configurationData ?? throw new ArgumentNullException(nameof(configurationData));

			syncObject = new object();
		
			// Interlocked keeps ids unique when builders are created on several threads at once.
			builderId = Interlocked.Increment(ref scopeIdCounter);
			// The weak reference starts empty, so the first GetBuilderReference call creates the
			// reference object.
			weakBuilderReference = new WeakReference<ConfigurationBuilderReference>(null);
		}

		/// <summary>
		///     Информация о версии и id конфигурации.
		/// </summary>
		public ConfigurationVersionInfo Version => versionInfo;

		/// <summary>
		///     Идентификатор построителя для упрощенного поиска.
		/// </summary>
		internal long BuilderId => builderId;

		/// <summary>
		///     Данные конфигурации, на которые ссылается построитель.
		/// </summary>
		internal ConfigurationData RelatedData => configurationData;

		/// <summary>
		///     Получение информации жив ли построитель конфигурации.
		/// </summary>
		internal bool IsAlive => declarations != null || weakBuilderReference.TryGetTarget(out _);

		/// <summary>
		///     Получение конфигурационных данных приложения.
		/// </summary>
		/// <returns>Экземпляр <see cref="IConfigurationData" />.</returns>
		public IConfigurationData GetApplicationConfiguration()
		{
			return configurationData.GetApplicationConfiguration();
		}

		/// <summary>
		///     Получение конфигурационных данных блока.
		/// </summary>
		/// <param name="blockScope">Запрашиваемый блок конфигурации.</param>
		/// <returns>Экземпляр <see cref="IConfigurationData" />.</returns>
		public IConfigurationData GetBlockConfiguration(BlockScope blockScope)
		{
			return configurationData.GetBlockConfiguration(blockScope);
		}

		/// <summary>
		///     Получение конфигурационных данных блока на основе его типа и версии.
		/// </summary>
		/// <param name="name">Тип запрашиваемого блока.</param>
		/// <param name="version">Необходимая версия блока. Если <c>null</c> возвращаются конфигурационные данные для первого найденного блока.</param>
		/// <returns>Экземпляр <see cref="IConfigurationData" />.</returns>
		/// <exception cref="ArgumentNullException">Если <paramref name="name"/> равен <c>null</c>.</exception>
		public IConfigurationData GetBlockConfiguration(string name, string version)
		{
			return configurationData.GetBlockConfiguration(name, version);
		}

		/// <summary>
		///     Получение конфигурационных данных расширения.
		/// </summary>
		/// <param name="extensionScope">Запрашиваемое расширение.</param>
		/// <returns>Экземпляр <see cref="IConfigurationData" />.</returns>
		public IConfigurationData GetExtensionConfiguration(ExtensionScope extensionScope)
		{
			return configurationData.GetExtensionConfiguration(extensionScope);
		}

		/// <summary>
		///     Получение конфигурационных данных расширения.
		/// </summary>
		/// <param name="blockScope">Запрашиваемый блок конфигурации.</param>
		/// <param name="extensionScope">Запрашиваемое расширение.</param>
		/// <returns>Экземпляр <see cref="IConfigurationData" />.</returns>
		public IConfigurationData GetBlockExtensionConfiguration(BlockScope blockScope, ExtensionScope extensionScope)
		{
			return configurationData.GetBlockExtensionConfiguration(blockScope, extensionScope);
		}

		/// <summary>
		///     Получение коллекции всех приложений.
		/// </summary>
		/// <returns>Коллекция приложений; никогда не равна <c>null</c>.</returns>
		public IReadOnlyCollection<ApplicationScope> GetApplications()
		{
			return configurationData.GetApplications();
		}

		/// <summary>
		///     Получение коллекции всех блоков конфигурации.
		/// </summary>
		/// <param name="filters">Фильтры для блоков конфигурации.</param>
		/// <returns>Коллекция блоков; никогда не равна <c>null</c>.</returns>
		public IReadOnlyCollection<BlockScope> GetBlocks(params ConfigurationScopeFilter[] filters)
		{
			return configurationData.GetBlocks(filters);
		}

		/// <summary>
		///     Получение коллекции всех блоков, расширяющих конфигурацию.
		/// </summary>
		/// <param name="filters">Фильтры для расширений конфигурации.</param>
		/// <returns>Коллекция расширений; никогда не равна <c>null</c>.</returns>
		public IReadOnlyCollection<ExtensionScope> GetExtensions(params ConfigurationScopeFilter[] filters)
		{
			return configurationData.GetExtensions(filters);
		}

		/// <summary>
		///     Получение ссылки на построитель конфигурации.
		/// </summary>
		/// <param name="declaration">Строящаяся конфигурация.</param>
		/// <returns>Экземпляр <see cref="ConfigurationBuilderReference" />.</returns>
		internal ConfigurationBuilderReference GetBuilderReference(ConfigurationDeclaration declaration)
		{
			// This lock-free read is the fast path; a collected or unset target falls through to
			// the locked path.
			if (this.weakBuilderReference.TryGetTarget(out var existingReference))
			{
				return existingReference;
			}

			lock (this.syncObject)
			{
				// The check is repeated under the lock so two threads racing here end up sharing
				// one reference object.
				if (this.weakBuilderReference.TryGetTarget(out existingReference))
				{
					return existingReference;
				}

				existingReference = new ConfigurationBuilderReference(this);
				this.weakBuilderReference.SetTarget(existingReference);
				return existingReference;
			}
		}

		/// <summary>
		///     Активация запоминания объектов конфигурации.
		/// </summary>
		/// <param name="builderCounter">Максимальное количество комбинаций объектов конфигурации.</param>
		internal void ActivateHolder(int builderCounter)
		{
			// Replaces any earlier array, so every object memoised so far is dropped and slots
			// start empty.
			Interlocked.Exchange(ref declarations, new ConfigurationDeclaration[builderCounter]);
		}

		/// <summary>
		///     Сброс запоминания объектов конфигурации.
		/// </summary>
		internal void ResetHolder()
		{
			Interlocked.Exchange(ref declarations, null);
		}

		/// <summary>
		///     Получение объекта конфигурации. Создается в случае, если еще не создавался ранее.
		/// </summary>
		/// <typeparam name="T">Тип создаваемого объекта.</typeparam>
		/// <param name="id">Идентификатор объекта в комбинации.</param>
		/// <param name="builder">Построитель заполнения полей объекта конфигурации.</param>
		/// <returns>Объект конфигурации.</returns>
		internal T GetOrBuild<T>(int id, ConfigurationBuildHandler<T> builder) where T : ConfigurationDeclaration
		{
			if (builder == null)
				throw new ArgumentNullException(nameof(builder));

			// The CompareExchange with null, null is an atomic read of the current array without
			// changing it.
			var array = Interlocked.CompareExchange(ref declarations, null, null);
			// An id beyond the array length, or a slot holding another type, counts as a miss.
			if (array != null && array.Length > id)
			{
				// A slot holding a declaration of a different type is treated as empty and is
				// overwritten after the build.
				if (array[id] is T element)
				{
					return element;
				}
			}

			lock (this.syncObject)
			{
				// The array is read again under the lock because another thread may have filled
				// the slot or reset the holder.
				var syncArray = declarations;
				if (syncArray != null && syncArray.Length > id)
				{
					if (syncArray[id] is T element)
					{
						return element;
					}
				}

				// The build runs under the lock, so a handler that calls back into this builder on
				// another thread will wait for this build.
				var result = builder(this);
				if (result == null)
					throw new InvalidOperationException($"Не удалось построить объект конфигурации с типом: [{typeof(T)}]");

				var temp = syncArray;
				// With memoisation off the result is returned without being stored.
				if (temp == null)
				{
					return result;
				}

				// A short array grows to id + 4 slots; for example, id 10 on a 5-slot array yields
				// 14 slots with the first 5 copied.
				if (temp.Length <= id)
				{
					temp = new ConfigurationDeclaration[id + 4];
					Array.Copy(syncArray, temp, syncArray.Length);
				}

				// When the array is large enough this writes into the live array in place.
				temp[id] = result;

				// The swap only takes effect if the array is still the one read under the lock; a
				// concurrent Activate or Reset wins and this result is not kept.
				Interlocked.CompareExchange(ref declarations, temp, syncArray);
				return result;
			}
		}
	}
}
