using System;
using System.Collections.Generic;
using System.Threading;
#if SERVUCE_CONTRACTS
using LanneTra.ServiceContracts;
#endif

namespace LorreNor.Shared
{
	/// <summary>
	/// Сервис, предоставляющий функциональность для работы с провайдерами
	/// </summary>
	public class ProviderService : IProviderService
	{
		#region Fields 

		/// <summary>
		/// Объект, на котором мы будем синхронизировать наш доступ, когда будем менять в коллекции <see cref="providerCollections"/>
		/// </summary>
		private readonly object innerLock = new object();

		/// <summary>
		/// Центральный сервис для разрешения типов - в данном случае передается в создаваемые провайдерные
		/// коллекции для резолвинга типов провайдеров, созданных на основе типа.
		/// </summary>
		private readonly IBuilderService builderService;

		/// <summary>
		/// Внутренняя коллекция <see cref="IProviderCollection"/>, перед добавлением нового элемента мы
		/// обязательно производио клонирование этой коллекции, и добавляем в нее новый элеменет, для того,
		/// что бы другие потоки в этот момент не использовали не консистентное состояние этой коллекции
		/// </summary>
		private Dictionary<Type, IProviderCollection> providerCollections = new Dictionary<Type, IProviderCollection>();
		#endregion

		#region .ctor 

		/// <summary>
		/// Конструктор сервиса
		/// </summary>
		/// <param name="builderService">Построитель, передаваемый в создаваемые провайдерные коллекции</param>
		public ProviderService(IBuilderService builderService)
		{
			this.builderService = builderService;
		}
		#endregion

		#region ContainsCollection

		/// <summary>
		/// Определяет, содержит ли коллекция провайдер указанного типа
		/// </summary>
		/// <typeparam name="TProvider">Тип провайдера для поиска</typeparam>
		/// <returns>true, если провайдер имеется в коллекции, иначе - false.</returns>
		public bool ContainsCollection<TProvider>()
		{
			return ContainsCollection(typeof(TProvider));
		}

		/// <summary>
		/// Определяет, содержит ли коллекция провайдер указанного типа
		/// </summary>
		/// <param name="providerType">Тип провайдера для поиска</param>
		/// <returns>true, если провайдер имеется в коллекции, иначе - false.</returns>
		public bool ContainsCollection(Type providerType)
		{
			return providerCollections.ContainsKey(providerType);
		}
		#endregion

		#region GetCollection

		/// <inheritdoc/>
		public IProviderCollection<TProvider> GetCollection<TProvider>(bool create) where TProvider: class
		{
			// Приведение типов обусловлено внутренней неконтрактностью интерфейса
			// IProviderCollection<T> к IProviderCollection.
			return (IProviderCollection<TProvider>) GetCollection(typeof(TProvider), create);
		}

		/// <inheritdoc/>
		public IProviderCollection GetCollection(Type providerType, bool create)
		{
			if (providerType == null) throw new ArgumentNullException("providerType", "providerType is null.");

			IProviderCollection providerCollection;

			// Сначала проверяем без блокировки, нет ли уже коллекции по "providerType".
			if (providerCollections.TryGetValue(providerType, out providerCollection))
				return providerCollection;

			lock (innerLock)
			{
				// Нужно применить механизм DCL, т.к. {providerCollections} могла быть
				// обновлена другим потоком.
				if (providerCollections.TryGetValue(providerType, out providerCollection))
					return providerCollection;

				// Если создание не разрешено, коллекция с конкретным типом должна
				// быть заранее зарегистрирована в {providerCollections}.
				if(!create)
					throw new ProviderCollectionDoesNotExistException(
						"Провайдерная коллекция для типа [{0}] не найдена.", providerType.FullName);

				//Создаем нашу ProviderCollection с конкретным типом объекта
				var providerCollectionType = typeof(ProviderCollection<>).MakeGenericType(providerType);
				providerCollection = (IProviderCollection) Activator.CreateInstance(providerCollectionType, builderService);
				
				var clone = CloneCollections();
				clone.Add(providerType, providerCollection);

				SwapCollection(clone);
				return providerCollection;
			}
		}
		#endregion

		#region RemoveCollection

		/// <summary>
		/// Удаление провайдерной коллекции с указанным указанным типом
		/// </summary>
		/// <typeparam name="TProvider">Тип провайдера для удаления</typeparam>
		/// <exception cref="LanneTra.ServiceContracts.ProviderCollectionIsFixedException">Невозможно произвести манипуляции с коллекцией</exception>
		/// <returns>Удаляет коллекцию, если она присутствует и возвращает true, иначе false.</returns>
		public bool RemoveCollection<TProvider>()
		{
			return RemoveCollection(typeof(TProvider));
		}

		/// <summary>
		/// Удаление провайдерной коллекции с указанным указанным типом
		/// </summary>
		/// <param name="providerType">Тип провайдера для удаления</param>
		/// <exception cref="LanneTra.ServiceContracts.ProviderCollectionIsFixedException">Невозможно произвести манипуляции с коллекцией</exception>
		/// <returns>Удаляет коллекцию, если она присутствует и возвращает true, иначе false.</returns>
		public bool RemoveCollection(Type providerType)
		{
			IProviderCollection providerCollection;
			// Сначала проверяем без блокировки, есть ли коллекция по "providerType".
			if (!providerCollections.TryGetValue(providerType, out providerCollection))
				return false;

			lock (innerLock)
			{
				if (!providerCollections.TryGetValue(providerType, out providerCollection)) 
					return false;

				((IRemovable)providerCollection).SetRemoved();

				var clone = CloneCollections();
				var result = clone.Remove(providerType);

				SwapCollection(clone);
				return result;
			}
		}
		#endregion

		#region Misc and private members
		/// <summary>
		/// Получаем локальную копию внутренней коллекции, с которой производим работу (получение, добавление).
		/// </summary>
		/// <returns>Локальная копия коллекции</returns>
		private Dictionary<Type, IProviderCollection> CloneCollections()
		{
			return new Dictionary<Type, IProviderCollection>(providerCollections);
		}

		private void SwapCollection(Dictionary<Type, IProviderCollection> newCollection)
		{
			providerCollections = newCollection;
			Thread.MemoryBarrier();
		}
		#endregion
	}
}
