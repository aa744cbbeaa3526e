using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using LorreNor.Properties;
#if SERVUCE_CONTRACTS
using LanneTra.ServiceContracts;
#endif

namespace LorreNor.Shared
{
	/// <summary>
	/// Класс, предоставляющий функциональнось доступа к конктретному типу провайдера,
	/// поиску по ключу, установку провайдера по умолчанию и т.д.
	/// </summary>
	/// <typeparam name="TProvider">Тип провайдера, с которым мы собираемся "работать" (поиск, выборка по умолчанию и т.д.).</typeparam>
	public sealed class ProviderCollection<TProvider> : IProviderCollection<TProvider>, IRemovable
		where TProvider : class
	{
		#region Fields 

		/// <summary>
		/// Объект, на котором мы будем синхронизировать наш доступ, когда будем менять в коллекции <see cref="containers"/>
		/// </summary>
		private readonly object lockObject = new object();

		/// <summary>
		/// Сервис-локатор, с помощью которого мы можем разрешать типы по требованию, если в <see cref="containers"/> 
		/// находится провайдер, созданный по требованию <see cref="OnDemandProviderContainer{T}"/>
		/// </summary>
		private readonly IBuilderService builderService;

		/// <summary>
		/// Ключ провайдера по умолчанию
		/// </summary>
		private string defaultProviderKey;

		/// <summary>
		/// Провайдер по умолчанию
		/// </summary>
		private TProvider defaultProvider;

		/// <summary>
		/// Внутренняя коллекция <see cref="IProviderContainer"/>, перед добавлением нового элемента мы
		/// обязательно производио клонирование этой коллекции, и добавляем в нее новый элеменет, для того,
		/// что бы другие потоки в этот момент не использовали не консистентное состояние этой коллекции
		/// </summary>
		private Dictionary<string, IProviderContainer> containers = new Dictionary<string, IProviderContainer>();

		#endregion Fields 

		#region .ctor 

		/// <summary>
		/// Конструктор коллекции
		/// </summary>
		/// <param name="builderService">Построитель, с помощью которого создаются провайдеры по типу</param>
		public ProviderCollection(IBuilderService builderService)
		{
			this.builderService = builderService;
		}

		#endregion .ctor

		#region AddContainer 

		/// <summary>
		/// Добавляем контейнер в коллекцию
		/// </summary>
		/// <param name="container"></param>
		public void AddContainer(IProviderContainer<TProvider> container)
		{
			InnerAdd(container.ProviderId, container);
		}

		/// <summary>
		/// Добавляем контейнер в коллекцию
		/// </summary>
		/// <param name="container"></param>
		public void AddContainer(IProviderContainer container)
		{
			InnerAdd(container.ProviderId, container);
		}
		#endregion

		#region GetDefault

		/// <summary>
		/// Получить провайдер по умолчанию
		/// </summary>
		/// <returns>Добавленный по умолчанию провайдер. В случае, когда значение не установлено, возращает null</returns>
		public TProvider GetDefault()
		{
			IsRemovedGuard();
			return defaultProvider;
		}

		/// <summary>
		/// Попытка получить провайдер по умолчанию
		/// </summary>
		/// <param name="provider">Добавленный по умолчанию провайдер. В случае, когда значение не установлено, возращает null</param>
		/// <returns>В случае успешного выполнения операции возращает true, иначе false</returns>
		public bool TryGetDefault(out TProvider provider)
		{
			IsRemovedGuard();
			provider = defaultProvider;
			return provider != null;
		}

		/// <summary>
		/// Получить провайдер по умолчанию
		/// </summary>
		/// <param name="provider">Добавленный по умолчанию провайдер. В случае, когда значение не установлено, возращает null</param>
		/// <returns>В случае успешного выполнения операции возращает true, иначе false</returns>
		public bool TryGetDefault(out object provider)
		{
			IsRemovedGuard();

			provider = defaultProvider;
			return provider != null;
		}

		/// <summary>
		/// Получить провайдер по умолчанию
		/// </summary>
		/// <returns>Добавленный по умолчанию провайдер. В случае, когда значение не установлено, возращает null</returns>
		object IProviderCollection.GetDefault()
		{
			return GetDefault();
		}
		#endregion GetDefault

		#region Get 

		/// <summary>
		/// Получить провайдер по ключу
		/// </summary>
		/// <param name="key">Ключ. Не может быть null.</param>
		/// <returns>Найденный провайдер</returns>
		/// <exception cref="System.Collections.Generic.KeyNotFoundException">Если провайдер не обнаружен</exception>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		public TProvider Get(string key)
		{
			return InnerGet(key);
		}

		/// <summary>
		/// Получить провайдер по ключу
		/// </summary>
		/// <param name="key">Ключ. Не может быть null.</param>
		/// <returns>Найденный провайдер</returns>
		/// <exception cref="System.Collections.Generic.KeyNotFoundException">Если провайдер не обнаружен</exception>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		object IProviderCollection.Get(string key)
		{
			return InnerGet(key);
		}

		/// <summary>
		/// Получить провайдер по предикату
		/// </summary>
		/// <param name="predicate">Предикат для поиска провайдера. Не может быть null.</param>
		/// <returns>Найденные провайдеры, соответствующие ключу и типу, в противном случае возращает пустую коллекцию</returns>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="predicate"/> равен null</exception>
		public ICollection<KeyValuePair<string, TProvider>> Get(Predicate<KeyValuePair<string, TProvider>> predicate)
		{
			IsRemovedGuard();
			if (predicate == null) throw new ArgumentNullException("predicate");

			//Делаем клон коллекции, для того, что бы другие потоки не увидели не консистентное состояние этой коллекции
			var localCopy = CloneContainerList();
			var result = new List<KeyValuePair<string, TProvider>>();
			foreach (var container in localCopy)
			{
				if (container.Value.WaitRemove)
				{
					if (!isReadOnly) Remove(container.Key);
					continue;
				}
				var pair = new KeyValuePair<string, TProvider>(container.Key, (TProvider)container.Value.Provider);
				if (predicate(pair)) result.Add(pair);
			}
			return result;
		}
		#endregion Get

		#region AddProvider

		/// <summary>
		/// Добавлем провайдер в коллекцию (регистрируем).
		/// </summary>
		/// <param name="key">Ключ. Не может быть null.</param>
		/// <param name="provider">
		/// Добавляемый провайдер. Не может быть null.
		/// </param>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> или <paramref name="provider"/> равны null</exception>
		/// <exception cref="System.InvalidOperationException">В случае, когда провайдер по указанному ключу уже зарегистрирован, будет получена ошибка</exception>
		public void Add(string key, TProvider provider)
		{
			AddContainer(new ProviderContainer<TProvider>(key, provider));
		}

		/// <summary>
		/// Добавлем провайдер в коллекцию (регистрируем).
		/// </summary>
		/// <param name="key">Ключ. Не может быть null.</param>
		/// <param name="provider">
		/// Добавляемый провайдер. Не может быть null и должен приводиться к <typeparamref name="TProvider"/>.
		/// </param>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> или <paramref name="provider"/> равны null</exception>
		/// <exception cref="System.InvalidCastException">Если невозможно привести тип <paramref name="provider"/> к <typeparamref name="TProvider"/></exception>
		/// <exception cref="System.InvalidOperationException">В случае, когда провайдер по указанному ключу уже зарегистрирован, будет получена ошибка</exception>
		public void Add(string key, object provider)
		{
			if (provider == null) throw new ArgumentNullException("provider");

			var typedProvider = provider as TProvider;
			if (typedProvider == null) throw new InvalidCastException();
			
			InnerAdd(key, new ProviderContainer<TProvider>(key, typedProvider));
		}

		/// <summary>
		/// Создает новый провайдер указанного типа с указанным ключом и регистрирует его
		/// в коллекции провайдерного типа
		/// </summary>
		/// <param name="key">Ключ регистрации</param>
		/// <param name="providerType">
		/// Тип регистрации.
		/// Данный тип должен правильно регистрироваться в контейнере регистратора, в противном случае получим ошибку при его разрешении.
		/// Тип <paramref name="providerType"/> должен приводиться к <typeparamref name="TProvider"/>, в
		/// противном случае получим исключение <see cref="InvalidCastException"/>.
		/// </param>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		/// <exception cref="System.InvalidOperationException">Если провайдер с указанным ключем уже существует</exception>
		public void AddNew(string key, Type providerType)
		{
			BuilderBaseProviderFactory providerFactory = new BuilderBaseProviderFactory(providerType, builderService);
			ProviderContainer<TProvider> container = new ProviderContainer<TProvider>(key, providerFactory);

			AddContainer(container);
		}

		/// <summary>
		/// Создает новый провайдер указанного типа с указанным ключом и регистрирует его
		/// в коллекции провайдерного типа
		/// </summary>
		/// <param name="key">Ключ регистрации</param>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		/// <exception cref="System.InvalidOperationException">Если провайдер с указанным ключем уже существует</exception>
		public void AddNew<TProviderType>(string key)
		{
			AddNew(key, typeof(TProviderType));
		}

		/// <summary>
		/// Добавляет новый провайдер, который будет создаваться по требованию
		/// </summary>
		/// <typeparam name="TProviderType">Тип провайдера, который должен создаваться по требованию</typeparam>
		/// <param name="key">Ключ добавления. Не может быть null</param>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		/// <exception cref="System.ArgumentException">Если <typeparamref name="TProviderType"/> не может привести к <typeparamref name="TProvider"/></exception>
		/// <exception cref="System.InvalidOperationException">Если провайдер с указанным ключем уже существует</exception>
		public void AddOnDemand<TProviderType>(string key)
		{
			AddOnDemand(key, typeof(TProviderType));
		}

		/// <summary>
		/// Добавляет новый провайдер, который будет создаваться по требованию
		/// </summary>
		/// <param name="key">Ключ добавления. Не может быть null</param>
		/// <param name="providerType">Тип провайдера, который должен создаваться по требованию</param>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		/// <exception cref="System.ArgumentException">Если <paramref name="providerType"/> не может привести к <typeparamref name="TProvider"/></exception>
		/// <exception cref="System.InvalidOperationException">Если провайдер с указанным ключем уже существует</exception>
		public void AddOnDemand(string key, Type providerType)
		{
			if (!typeof(TProvider).IsAssignableFrom(providerType)) throw new ArgumentException("providerType");
			BuilderBaseProviderFactory providerFactory = new BuilderBaseProviderFactory(providerType, builderService);
			OnDemandProviderContainer<TProvider> container = new OnDemandProviderContainer<TProvider>(key, providerFactory);
			InnerAdd(key, container);
		}

		/// <summary>
		/// Добавляет новый провайдер, которые будет создаваться по требованию, используя делегат
		/// </summary>
		/// <param name="key">Ключ добавления. Не может быть null</param>
		/// <param name="factoryHandler">Делегат, который создает провайдер, и если требуется инициализирует его</param>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		/// <exception cref="System.InvalidOperationException">Если провайдер с указанным ключем уже существует</exception>
		public void AddOnDemand(string key, FactoryHandler<TProvider> factoryHandler)
		{
			HandlerBaseProviderFactory<TProvider> providerFactory = new HandlerBaseProviderFactory<TProvider>(factoryHandler);
			OnDemandProviderContainer<TProvider> container = new OnDemandProviderContainer<TProvider>(key, providerFactory);
			InnerAdd(key, container);
		}

		/// <summary>
		/// Добавляет новый провайдер, которые будет создаваться по требованию, используя делегат
		/// </summary>
		/// <param name="key">Ключ добавления. Не может быть null</param>
		/// <param name="factoryHandler">Делегат, который создает провайдер, и если требуется инициализирует его</param>
		/// <param name="data">Данные, которые будут переданы делегату</param>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		/// <exception cref="System.InvalidOperationException">Если провайдер с указанным ключем уже существует</exception>
		public void AddOnDemand<TData>(string key, ParameterizedFactoryHandler<TProvider, TData> factoryHandler, TData data)
		{
			ParameterizedHandlerBaseProviderFactory<TProvider, TData> providerFactory = new ParameterizedHandlerBaseProviderFactory<TProvider, TData>(factoryHandler, data);
			OnDemandProviderContainer<TProvider> container = new OnDemandProviderContainer<TProvider>(key, providerFactory);
			InnerAdd(key, container);
		}

		/// <summary>
		/// Добавляет новый провайдер, которые будет создаваться по требованию, используя делегат
		/// </summary>
		/// <param name="key">Ключ добавления. Не может быть null</param>
		/// <param name="factoryHandler">Делегат, который создает провайдер, и если требуется инициализирует его</param>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		/// <exception cref="System.InvalidOperationException">Если провайдер с указанным ключем уже существует</exception>
		public void AddOnDemand(string key, FactoryHandler factoryHandler)
		{
			var providerFactory = new HandlerBaseProviderFactory(factoryHandler);
			var container = new OnDemandProviderContainer<TProvider>(key, providerFactory);
			InnerAdd(key, container);
		}

		/// <summary>
		/// Добавляет новый провайдер, которые будет создаваться по требованию, используя делегат
		/// </summary>
		/// <param name="key">Ключ добавления. Не может быть null</param>
		/// <param name="factoryHandler">Делегат, который создает провайдер, и если требуется инициализирует его</param>
		/// <param name="data">Данные, которые будут переданы делегату</param>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		/// <exception cref="System.InvalidOperationException">Если провайдер с указанным ключем уже существует</exception>
		public void AddOnDemand(string key, ParameterizedFactoryHandler factoryHandler, object data)
		{
			ParameterizedHandlerBaseProviderFactory providerFactory = new ParameterizedHandlerBaseProviderFactory(factoryHandler, data);
			OnDemandProviderContainer<TProvider> container = new OnDemandProviderContainer<TProvider>(key, providerFactory);
			InnerAdd(key, container);
		}

		#endregion AddProvider

		#region TryGet 
	
		/// <summary>
		/// Попытка получения провайдера по ключу
		/// </summary>
		/// <param name="key">Ключ поиска провайдера</param>
		/// <param name="provider">
		/// Найденный провайдер, если поиск вернул false, то <paramref name="provider"/> содержит
		/// значение по умолчанию для типа данного провайдера
		/// </param>
		/// <returns>В случае успешного выполнения функции возращает true, иначе false</returns>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		public bool TryGet(string key, out TProvider provider)
		{
			IsRemovedGuard();
			if (key == null) throw new ArgumentNullException("key");
			provider = default(TProvider);
			IProviderContainer container;
			if (!containers.TryGetValue(key, out container)) 
				return false;

			if (container.WaitRemove) 
			{
				if (!isReadOnly) Remove(key);
				return false;
			}
			provider = (TProvider)container.Provider;
			return true;
		}

		/// <summary>
		/// Попытка получения провайдера по ключу
		/// </summary>
		/// <param name="key">Ключ поиска провайдера</param>
		/// <param name="provider">
		/// Найденный провайдер, если поиск вернул false, то <paramref name="provider"/> содержит
		/// значение по умолчанию для типа данного провайдера
		/// </param>
		/// <returns>В случае успешного выполнения функции возращает true, иначе false</returns>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		public bool TryGet(string key, out object provider)
		{
			IsRemovedGuard();
			provider = null;
			TProvider typedProvider;
			if (!TryGet(key, out typedProvider)) return false;

			provider = typedProvider;
			return true;
		}
		#endregion TryGet

		#region Misc members 
		/// <summary>
		/// Свойство, возращающее того объект, на котором "работает" данный функционал
		/// </summary>
		public object LockObject
		{
			get { return lockObject; }
		}

		/// <summary>
		/// Получить список ключей
		/// </summary>
		/// <returns>Возвращает список ключей</returns>
		public ICollection<string> GetKeys()
		{
			IsRemovedGuard();
			return containers.Keys;
		}
		#endregion

		#region SetDefault/ClearDefault 

		/// <summary>
		/// Устанавливаем поставщик, который будет возращаться по умолчанию.
		/// Указанное значение ключа - <paramref name="key"/>, должно быть 
		/// предварительно зарегистрировано (с помощью метода <see cref="IProviderCollection{TProvider}.Add(string,TProvider)"/>.
		/// </summary>
		/// <param name="key">
		/// Ключ, указывающей на поставщик, который возращается по умолчанию.
		/// </param>
		/// <exception cref="System.ArgumentNullException">Если <paramref name="key"/> равен null</exception>
		/// <exception cref="System.Collections.Generic.KeyNotFoundException">Если провайдера с таким ключем не существует</exception>
		public void SetDefaultKey(string key)
		{
			IsRemovedGuard();
			IsFixedGuard();

			if (key == null) throw new ArgumentNullException("key");
			// Сначало блокируем нашу коллекцию
			lock (LockObject)
			{
				TProvider provider;
				if (!TryGet(key, out provider))
					throw new KeyNotFoundException(key);

				defaultProviderKey = key;
				defaultProvider = provider;
				Version++;
			}
		}

		/// <summary>
		/// Получить ключ, установленнный как значение по умолчанию.
		/// </summary>
		/// <returns>
		/// Ключ установленный методом <see cref="IProviderCollection{TProvider}.SetDefaultKey"/>.
		/// Если метод <see cref="IProviderCollection{TProvider}.SetDefaultKey"/> не был вызван, то возвращает <b>null</b>
		/// 
		/// </returns>
		public string GetDefaultKey()
		{
			return defaultProviderKey;
		}

		/// <summary>
		/// Очищаем провайдер по умолчанию.
		/// После данного вызова <see cref="IProviderCollection{TProvider}.GetDefault"/> будет возращать null 
		/// и <see cref="IProviderCollection{TProvider}.GetDefaultKey"/> будет возращать null.
		/// </summary>
		public void ClearDefaultKey()
		{
			IsRemovedGuard();
			IsFixedGuard();

			lock (lockObject)
			{
				defaultProvider = default(TProvider);
				defaultProviderKey = null;
			}
		}
		#endregion SetDefault/ClearDefault

		#region GetAll

		/// <summary>
		/// Получаем все провайдеры данной коллекции
		/// </summary>
		/// <returns>Коллекцию провайдеров данного типа</returns>
		IEnumerable<TProvider> IProviderCollection<TProvider>.GetAll()
		{
			IsRemovedGuard();
			return InnerGetAll();
		}

		/// <summary>
		/// Получаем все провайдеры данной коллекции
		/// </summary>
		/// <returns>Коллекцию провайдеров данного типа</returns>
		IEnumerable IProviderCollection.GetAll()
		{
			IsRemovedGuard();
			return InnerGetAll();
		}
		#endregion

		#region Contains

		/// <summary>
		/// Определяет, содержит ли коллекция элемент <paramref name="key"/> правильного типа <typeparamref name="TProvider"/>
		/// </summary>
		/// <param name="key">Ключ. Не может быть null.</param>
		/// <returns>true, если элемент имеется в этой коллекции, иначе - false.</returns>
		/// <exception cref="System.ArgumentNullException">В случае, когда <paramref name="key"/> равен null</exception>
		public bool Contains(string key)
		{
			IsRemovedGuard();
			if (key == null) throw new ArgumentNullException("key");

			return containers.ContainsKey(key);
		}
		#endregion

		#region Remove

		/// <summary>
		/// Удаляет элемент с указанным ключом из коллекции.
		/// </summary>
		/// <param name="key">Ключ элемента, который требуется удалить.</param>
		/// <exception cref="ProviderCollectionIsFixedException">Невозможно произвести манипуляции с коллекцией</exception>
		public void Remove(string key)
		{
			if (key == null) throw new ArgumentNullException("key");
			IsRemovedGuard();
			IsFixedGuard();
			
			lock(lockObject)
			{
				//Удаляем провайдер с указанным ключем из коллекции
				var localCopy = CloneContainerList();
				localCopy.Remove(key);
				SwapContainerList(localCopy);

				//Проверяем, не является ли он добавлен как провайдер по умолчанию, если да, то
				//обнуляем эту информацию
				if (defaultProviderKey == key)
				{
					defaultProviderKey = null;
					defaultProvider = null;
				}
			}
		}
		#endregion

		#region Clear

		/// <summary>
		/// Очищаем коллекцию
		/// </summary>
		/// <exception cref="ProviderCollectionIsFixedException">Невозможно произвести манипуляции с коллекцией</exception>
		public void Clear()
		{
			IsRemovedGuard();
			IsFixedGuard();

			lock (lockObject)
			{
				Dictionary<string, IProviderContainer> localCopy = new Dictionary<string, IProviderContainer>();
				SwapContainerList(localCopy);
				defaultProvider = null;
				defaultProviderKey = null;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Получить количество провайдеров
		/// </summary>
		public int Count
		{
			get { return containers.Count; }
		}

		/// <summary>
		/// Версия данной коллекции, увеличивается каждый раз, когда мы производим добавление-удаление элемента 
		/// </summary>
		public long Version { get; private set; }
		#endregion

		#region GetEnumerator 
		/// <summary>
		/// Получение перечислителя для содержимого коллекции. Перечислитель возвращает контейнеры провайдеров.
		/// </summary>
		/// <returns>Перечислитель контейнеров</returns>
		public IEnumerator GetEnumerator()
		{
			IsRemovedGuard();
			return containers.Values.GetEnumerator();
		}

		IEnumerator<TProvider> IEnumerable<TProvider>.GetEnumerator()
		{
			IsRemovedGuard();

			var localList = containers.Values.Where(providerContainer => !providerContainer.WaitRemove)
                                            .Select(providerContainer => (TProvider)providerContainer.Provider)
                                        	.ToList();

			return localList.GetEnumerator();
		}
		#endregion GetEnumerator

		private TProvider InnerGet(string key)
		{
			IsRemovedGuard();
			if (key == null) throw new ArgumentNullException("key");
			return (TProvider) containers[key].Provider;
			
		}

		private void IsRemovedGuard()
		{
			if (IsRemoved) throw new ProviderCollectionIsRemovedException();
		}

		private void IsFixedGuard()
		{
			if (isReadOnly) throw new ProviderCollectionIsFixedException();
		}

		/// <summary>
		/// Помечает коллекцию как удаленную. Вызывается из <see cref="ProviderService"/>
		/// </summary>
		public void SetRemoved()
		{
			IsFixedGuard();
			lock (lockObject)
			{
				IsRemoved = true;
				Thread.MemoryBarrier();
			}
		}

		private bool isReadOnly;
		/// <summary>
		/// Нельзя производить операции удаления и добавления. Полезно после того, как зарегистрировали все
		/// чтобы избежать случайного обращения к провайдерной коллекции.
		/// </summary>
		public void SetIsReadOnly()
		{
			IsRemovedGuard();
			lock (lockObject)
			{
				isReadOnly = true;
			}
		}

		/// <summary>
		/// Только для чтения
		/// </summary>
		public bool IsReadOnly
		{
			get { return isReadOnly; }
		}

		private void InnerAdd(string key, IProviderContainer container)
		{
			IsRemovedGuard();
			IsFixedGuard();

			if (key == null) throw new ArgumentNullException("key");
			if (container == null) throw new ArgumentNullException("container");
			lock (lockObject)
			{
				if (containers.ContainsKey(key))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.EM_ProviderCollection_DuplicateKey, key, ProviderType.AssemblyQualifiedName));
				}
				//Делаем клон коллекции, для того, что бы другие потоки не увидели не консистентное состояние этой коллекции
				var localCopy = CloneContainerList();
				localCopy.Add(key, container);
				SwapContainerList(localCopy);
			}
		}

		private IEnumerable<TProvider> InnerGetAll()
		{
			var localContainers = CloneContainerList().Values;
			List<TProvider> result = new List<TProvider>();
			foreach (var container in localContainers)
			{
				//Помечен на удаление
				if (container.WaitRemove) { if (!isReadOnly) Remove(container.ProviderId); }
				else result.Add((TProvider)container.Provider);
			}
			return result;
		}

		/// <summary>
		/// Получаем локальную копию внутренней коллекции, с которой производим работу (получение, добавление).
		/// </summary>
		/// <returns>Локальная копия коллекции</returns>
		private Dictionary<string, IProviderContainer> CloneContainerList()
		{
			return new Dictionary<string, IProviderContainer>(containers);
		}

		/// <summary>
		/// Делаем своп переменной <see cref="containers"/>, <paramref name="newCollection"/> становится текущей переменной  
		/// </summary>
		/// <param name="newCollection"></param>
		private void SwapContainerList(Dictionary<string, IProviderContainer> newCollection)
		{
			containers = newCollection;
			Version++;
			Thread.MemoryBarrier();
		}

		/// <summary>
		/// Тип провайдера, с которым мы работаем
		/// </summary>
		public Type ProviderType
		{
			get
			{ return typeof(TProvider); }
		}

		/// <inheritdoc/>
		public bool IsRemoved { get; private set; }
	}
}
