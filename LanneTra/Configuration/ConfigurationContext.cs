using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LanneTra.Configuration
{
	/// <summary>
	///     Контекст для формирования конфигурации.
	/// </summary>
	internal sealed class ConfigurationContext
	{
		#region Static

		/// <summary>
		///     Глобальный контекст, предоставляющий доступ к основным объектам конфигурации.
		/// </summary>
		public static readonly ConfigurationContext Global = new ConfigurationContext();

		#endregion

		/// <summary>
		/// One lock guards all the dictionaries below; Dictionary is not safe for concurrent
		/// writes.
		/// </summary>
		private readonly object syncObject;
		private readonly Stopwatch time;
		private readonly InternalNameTable nameTable;
		private readonly Dictionary<ConfigurationAttributeData, ConfigurationAttribute> knownAttributes;
		private readonly Dictionary<FileKey, IConfigurationFileKey> fileKeys;
		private readonly Dictionary<VariableKey, IConfigurationVariableKey> variableKeys;
		private readonly Dictionary<ConfigurationScope.IKey, ConfigurationScope> scopes;
		private readonly Dictionary<string, ISemanticVersion> knownVersions;

		/// <summary>
		///     Создание контекста.
		/// </summary>
		private ConfigurationContext()
		{
			// The stopwatch starts with the context, so GetCurrentTime counts from the first use
			// of Global.
			this.time = Stopwatch.StartNew();

			this.syncObject = new object();
			this.nameTable = new InternalNameTable();
			this.knownAttributes = new Dictionary<ConfigurationAttributeData, ConfigurationAttribute>();
			this.knownVersions = new Dictionary<string, ISemanticVersion>();
			this.scopes = new Dictionary<ConfigurationScope.IKey, ConfigurationScope>();
			this.fileKeys = new Dictionary<FileKey, IConfigurationFileKey>();
			this.variableKeys = new Dictionary<VariableKey, IConfigurationVariableKey>();

			// The known namespace names are registered first so that the name table holds them
			// before any parsing.
			foreach (var namespaceName in ConfigurationNamespace.Namespaces)
			{
				InternalNameTable.KnownName.Register(this.nameTable, namespaceName);
			}
		}

		/// <summary>
		///     Таблица имен.
		/// </summary>
		public InternalNameTable NameTable => this.nameTable;

		/// <summary>
		///     Получение текущего времени контекста.
		/// </summary>
		/// <returns>Время в миллисекундах, прошедшее с момента создания контекста.</returns>
		public long GetCurrentTime()
		{
			return this.time.ElapsedMilliseconds;
		}

		/// <summary>
		///     Попытка получения аттрибута.
		/// </summary>
		/// <param name="data">Необходимые данные для поиска.</param>
		/// <param name="attribute">Полученный экземпляр атрибута.</param>
		/// <returns>Признак успешности выполнения операции.</returns>
		public bool TryGetAttribute(ConfigurationAttributeData data, out ConfigurationAttribute attribute)
		{
			lock (this.syncObject)
			{
				return this.knownAttributes.TryGetValue(data, out attribute);
			}
		}

		/// <summary>
		///     Получение или регистрация атрибута.
		/// </summary>
		/// <param name="storedAttribute">Запрашиваемый аттрибут.</param>
		/// <returns>Объект атрибута.</returns>
		public ConfigurationAttribute GetOrAddAttribute(InternalNameTable.StoredAttribute storedAttribute)
		{
			var nameAttribute = storedAttribute.AttributeName;
			var value = storedAttribute.AttributeValue.StringValue;
			// Attributes are interned by namespace, local name and value, so equal triples share
			// one ConfigurationAttribute.
			var data = new ConfigurationAttributeData(nameAttribute.NamespaceName, nameAttribute.LocalName, value);

			lock (this.syncObject)
			{
				if (this.knownAttributes.TryGetValue(data, out var attribute))
					return attribute;

				this.knownAttributes.Add(data, attribute = new ConfigurationAttribute(data));
				return attribute;
			}
		}

		/// <summary>
		///     Попытка разбора атрибутов файла и создание хранилища для него.
		/// </summary>
		/// <param name="area">Область, для которой получаем хранилище.</param>
		/// <param name="attributes">Атрибуты.</param>
		/// <param name="key">Хранилище атрибутов файла.</param>
		/// <returns>Признак успешности выполнения операции.</returns>
		public bool TryGetFileKey(ConfigurationArea area, ConfigurationFileAttributes attributes, out IConfigurationFileKey key)
		{
			// An empty attribute set returns false before taking the lock.
			if (attributes.Count == 0)
			{
				key = null;
				return false;
			}

			lock (this.syncObject)
			{
				var fileKey = new FileKey(area, attributes);
				// A key whose Name is null or empty is rejected and never cached.
				if (string.IsNullOrEmpty(fileKey.Name))
				{
					key = null;
					return false;
				}

				if (this.fileKeys.TryGetValue(fileKey, out key))
					return true;

				// The first key for equal area and attributes is cached and returned to every
				// later caller.
				this.fileKeys.Add(fileKey, key = fileKey);
				return true;
			}
		}

		/// <summary>
		///     Попытка разбора атрибутов переменной окружения и создание хранилища для него.
		/// </summary>
		/// <param name="area">Область, для которой получаем хранилище.</param>
		/// <param name="attributes">Атрибуты.</param>
		/// <param name="key">Хранилище атрибутов переменной.</param>
		/// <returns>Признак успешности выполнения операции.</returns>
		public bool TryGetVariableKey(ConfigurationArea area, ConfigurationVariableAttributes attributes, out IConfigurationVariableKey key)
		{
			if (attributes.Count == 0)
			{
				key = null;
				return false;
			}

			lock (this.syncObject)
			{
				// A key whose Name is null or empty is rejected and never cached.
				var variableKey = new VariableKey(area, attributes);
				if (string.IsNullOrEmpty(variableKey.Name))
				{
					key = null;
					return false;
				}

				if (this.variableKeys.TryGetValue(variableKey, out key))
					return true;

				// The first equal key is cached and returned to every later caller.
				this.variableKeys.Add(variableKey, key = variableKey);
				return true;
			}
		}

		/// <summary>
		///     Попытка разбора версии.
		/// </summary>
		/// <param name="parseVersion">Версия, выраженная в виде строки.</param>
		/// <param name="semanticVersion">Результат выполнения операции.</param>
		/// <returns>Признак успешности выполнения операции.</returns>
		public bool TryGetVersion(string parseVersion, out ISemanticVersion semanticVersion)
		{
			if (parseVersion == null)
				throw new ArgumentNullException(nameof(parseVersion));

			lock (this.syncObject)
			{
				if (this.knownVersions.TryGetValue(parseVersion, out semanticVersion))
				{
					return true;
				}

				// Only successful parses are cached; an unparsable string is parsed again on every
				// call.
				if (SemanticVersion.TryParse(parseVersion, out semanticVersion))
				{
					this.knownVersions.Add(parseVersion, semanticVersion);
					return true;
				}
				return false;
			}
		}

		/// <summary>
		///     Регистрация области.
		/// </summary>
		/// <typeparam name="TScope">Тип области.</typeparam>
		/// <param name="key">Ключ области.</param>
		/// <param name="factory">Фабрика экземпляра.</param>
		/// <returns>Зарегистрированный экземпляр области.</returns>
		public TScope RegisterScope<TScope>(ConfigurationScope.IKey key, Func<ConfigurationScope.IKey, TScope> factory) where TScope : ConfigurationScope
		{
			lock (this.syncObject)
			{
				// An existing entry is cast to TScope; a different type registered under the same
				// key throws InvalidCastException.
				if (this.scopes.TryGetValue(key, out var scope))
					return (TScope)scope;

				// The factory runs under the lock, so it must not call back into this context from
				// another thread.
				var builtScope = factory(key);
				this.scopes.Add(key, builtScope);
				return builtScope;
			}
		}

		/// <summary>
		///     Регистрация области.
		/// </summary>
		/// <typeparam name="TScope">Тип области.</typeparam>
		/// <param name="scope">Регистрируемая область.</param>
		/// <returns>Зарегистрированный экземпляр области.</returns>
		public TScope RegisterScope<TScope>(TScope scope) where TScope : ConfigurationScope
		{
			// Null passes through without registration.
			if (scope == null)
				return null;

			lock (this.syncObject)
			{
				var key = scope.GetKey();

				// The first instance registered for a key wins; a later equal scope gets the
				// earlier one back.
				if (this.scopes.TryGetValue(key, out var localScope))
					return (TScope)localScope;

				this.scopes.Add(key, scope);
				return scope;
			}
		}

		/// <summary>
		///     Получение зарегистрированного экземпляра области.
		/// </summary>
		/// <typeparam name="TScope">Тип области.</typeparam>
		/// <param name="scope">Искомая область.</param>
		/// <returns>Зарегистрированный экземпляр области. Переданная область, если экземпляр не был еще зарегистрирован.</returns>
		public TScope GetScope<TScope>(TScope scope) where TScope : ConfigurationScope
		{
			// Null passes through.
			if (scope == null)
				return null;

			lock (this.syncObject)
			{
				var key = scope.GetKey();

				if (this.scopes.TryGetValue(key, out var localScope))
					return (TScope)localScope;

				// An unregistered scope is returned as is and is not added.
				return scope;
			}
		}
	}
}
