/*
 * Wraps ICatalogService.Search in calls that either throw CatalogException or return false, and
 * hands the IItemFactory objects found to factory Create and TryCreate calls to build instances.
 * Each method that takes a CatalogAddress starts from one Search call. SearchSingleFactory and
 * TrySearchSingleFactory then require exactly one factory, while SearchFactories and
 * TrySearchFactories pass the whole FoundFactories sequence on. The CreateInstance,
 * TryCreateInstance and CreateInstances families are thin layers over those four, differing only
 * in which factory overload gets the type, environment and arguments. The Uri-based methods at the
 * top go through TryToSearchItems instead and are marked obsolete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace LorreNor.Catalog
{
	///<summary>
	///Методы-расширения  для интерфейса LorreNor.Catalog.ICatalogService
	///</summary>
	public static class CatalogServiceExtensions
	{
		#region obsoletes(old methods with Uri)
		/// <summary>
		/// Returns the first found item. On a failed search the code reads SearchExceptions from
		/// the out result, so TryToSearchItems must fill it even when it returns false; those
		/// exceptions become the inner exceptions of the AggregateException. If the search succeeds
		/// with no items, First throws InvalidOperationException.
		/// </summary>
		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.")]
		public static ICatalogItem SearchItem(this ICatalogService service, Uri address)
		{
			CatalogSearchingResult searchResult;
			if (service.TryToSearchItems(address, out searchResult) == false)
				throw new AggregateException(string.Format("Ошибка поиска элемента каталога по адресу \"{0}\".", address) + " Детальная информация находится во вложенных исключениях.", searchResult.SearchExceptions);
			return searchResult.FoundItems.First();
		}

		/// <summary>
		/// Same search as SearchItem, but the whole FoundItems sequence is returned, so an empty
		/// result comes back without error.
		/// </summary>
		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.")]
		public static IEnumerable<ICatalogItem> SearchItems(this ICatalogService service, Uri address)
		{
			CatalogSearchingResult searchResult;
			if (service.TryToSearchItems(address, out searchResult) == false)
				throw new AggregateException(string.Format("Ошибка поиска элементов каталога по адресу \"{0}\".", address) + " Детальная информация находится во вложенных исключениях.", searchResult.SearchExceptions);
			return searchResult.FoundItems;
		}

		/// <summary>
		/// A null predicate is rejected before any search is made. The search itself runs at call
		/// time, while Where applies the predicate lazily, only when the returned sequence is
		/// enumerated.
		/// </summary>
		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.")]
		public static IEnumerable<ICatalogItem> SearchItems(this ICatalogService service, Uri address, Func<ICatalogItem, bool> predicate)
		{
			if (predicate == null)
				throw new ArgumentNullException("predicate");
			return SearchItems(service, address).Where(predicate);
		}

		#endregion

		#region search unique factory
		///<summary>
		///Выполняет поиск, гарантирующий, что каталог СС Логический содержит только один элемент сервиса по заданному адресу.
		///При успешном выполнении метод возвращает фабрику по созданию объетков довереннего сервиса.
		///</summary>
		///<remarks>При ошибке взаимодействия с каталогом выбрасывается исключение CatalogException с кодом FailedResult.
		///Если в результате поиска не была найдена ни одна фабрика, выбрасывается CatalogException с кодом NoResults,
		///если найдено несколько фабрик - с кодом MultipleResults.
		///</remarks>
		public static IItemFactory SearchSingleFactory(this ICatalogService service, CatalogAddress address)
		{
			if (service == null)
				throw new ArgumentNullException("service");
			// One Search call per invocation, with no caching. A failed result becomes
			// CatalogException with code FailedResult, carrying GetErrorMessage in the text and
			// InfrastructureException as the inner exception.
			CatalogSearchResult result = service.Search(address);
			if(result.Success == false)
				throw new CatalogException(CatalogErrorCode.FailedResult, "Ошибка поиска единственного элемента каталога по адресу [" + address.ToString() + "]: " + result.GetErrorMessage(), result.InfrastructureException);
			IItemFactory factory;
			// Reads at most two elements, so a long or lazily built FoundFactories is never fully
			// enumerated. For {} the first MoveNext fails and NoResults is thrown; for {A} A is
			// returned; for {A, B} the second MoveNext succeeds and MultipleResults is thrown. The
			// using block disposes the enumerator on every exit, including the throws.
			using (var enumerator = result.FoundFactories.GetEnumerator())
			{
				if (enumerator.MoveNext() == false)
					throw new CatalogException(CatalogErrorCode.NoResults, "Ошибка поиска единственного элемента каталога по адресу [" + address.ToString() + "]: " + CatalogException.GetDefaultErrorCodeMessage(CatalogErrorCode.NoResults));
				// Current has to be taken before the second MoveNext, which would move past it.
				factory = enumerator.Current;
				if (enumerator.MoveNext() == true)
					throw new CatalogException(CatalogErrorCode.MultipleResults, "Ошибка поиска единственного элемента каталога по адресу [" + address.ToString() + "]: " + CatalogException.GetDefaultErrorCodeMessage(CatalogErrorCode.MultipleResults));
			}
			return factory;
		}
		///<summary>
		///Метод, выполняющий поиск в каталоге и создающий экземпляры довереннного сервиса в результате
		///Использует метод SearchSingleFactory().
		///Если ошибка взаимодействия с каталогом, ни один элемент сервиса не будет найден или будет найдено
		///несколько элементов сервиса, то будет выброшено исключение CatalogException с соответствующим кодом ошибки.
		///</summary>
		public static T CreateInstance<T>(this ICatalogService service, CatalogAddress address)
		{
			// Each CreateInstance overload makes a fresh search through SearchSingleFactory, so a
			// failed, empty or ambiguous search throws CatalogException before any creation is
			// attempted. Creation failures come only from the factory's Create call that follows.
			IItemFactory factory = SearchSingleFactory(service, address);
			return factory.Create<T>();
		}

		/// <summary>
		/// Passes both the environment and the argument array to the factory's Create overload that
		/// accepts them together.
		/// </summary>
		public static T CreateInstance<T>(this ICatalogService service, CatalogAddress address, IServiceProvider environment, object[] arguments)
		{
			IItemFactory factory = SearchSingleFactory(service, address);
			return factory.Create<T>(environment, arguments);
		}

		public static T CreateInstance<T>(this ICatalogService service, CatalogAddress address, IServiceProvider environment)
		{
			IItemFactory factory = SearchSingleFactory(service, address);
			return factory.Create<T>(environment);
		}
		public static T CreateInstance<T>(this ICatalogService service, CatalogAddress address, object[] arguments)
		{
			IItemFactory factory = SearchSingleFactory(service, address);
			return factory.Create<T>(arguments);
		}

		/// <summary>
		/// The non-generic overloads take the target Type at run time and return the created object
		/// as plain object, with no cast.
		/// </summary>
		public static object CreateInstance(this ICatalogService service, CatalogAddress address, Type type)
		{
			IItemFactory factory = SearchSingleFactory(service, address);
			return factory.Create(type);
		}

		public static object CreateInstance(this ICatalogService service, CatalogAddress address, Type type, IServiceProvider environment)
		{
			IItemFactory factory = SearchSingleFactory(service, address);
			return factory.Create(type, environment);
		}

		public static object CreateInstance(this ICatalogService service, CatalogAddress address, Type type, object[] arguments)
		{
			IItemFactory factory = SearchSingleFactory(service, address);
			return factory.Create(type, arguments);
		}

		public static object CreateInstance(this ICatalogService service, CatalogAddress address, Type type, IServiceProvider environment, object[] arguments)
		{
			IItemFactory factory = SearchSingleFactory(service, address);
			return factory.Create(type, environment, arguments);
		}
		#endregion
		#region search factories
		///<summary>
		///Выполняет поиск в каталоге. В отличие от SearchSingleFactory, метод возвращает набор фабрик, которые получены в
		///результате успешного выполнения поиска. После проверки, что результат поиска успешен, метод возвращает свойство FoundFactories
		///экземпляра CatalogSearchResult.
		///</summary>
		///<remarks>При ошибке взаимодействия с каталогом выбрасывается исключение CatalogException с кодом FailedResult.
		///</remarks>
		public static IEnumerable<IItemFactory> SearchFactories(this ICatalogService service, CatalogAddress address)
		{
			if (service == null)
				throw new ArgumentNullException("service");
			// Unlike SearchSingleFactory there is no count check: an empty FoundFactories is
			// returned as a successful result, and the sequence is handed back without being
			// enumerated.
			CatalogSearchResult result = service.Search(address);
			if(result.Success == false)
				throw new CatalogException(CatalogErrorCode.FailedResult, "Ошибка поиска элементов каталога по адресу [" + address.ToString() + "]: " + result.GetErrorMessage(), result.InfrastructureException);
			return result.FoundFactories;
		}
		#endregion
		#region try search factories
		///<summary>
		///Выполняет поиск в каталоге. Если найдена ровно одна фабрика, она присваивается параметру factory и возвращается true;
		///при ошибке взаимодействия с каталогом, отсутствии или множественности результатов возвращается false.
		///</summary>
		public static bool TrySearchSingleFactory(this ICatalogService service, CatalogAddress address, out IItemFactory factory)
		{
			// A null service still throws. Only catalog outcomes (failure, no factory, several
			// factories) are turned into false.
			if (service == null)
				throw new ArgumentNullException("service");
			CatalogSearchResult result = service.Search(address);
			if (result.Success == false)// ошибка взаимодействия с каталогом
			{
				// Out parameters must be assigned on every return path, so each false exit sets
				// factory to null.
				factory = null;
				return false;
			}
			// Uses the same two-step MoveNext check as SearchSingleFactory.
			using (var enumerator = result.FoundFactories.GetEnumerator())
			{
				if (enumerator.MoveNext() == false) // нет результатов
				{
					factory = null;
					return false;
				}
				factory = enumerator.Current;
				if (enumerator.MoveNext() == true) // несколько фабрик
				{
					// On multiple results the first factory already read is cleared, so factory is
					// null whenever the method returns false.
					factory = null;
					return false;
				}
			}
			return true;
		}

		///<summary>
		///Выполняет поиск в каталоге. Параметру factories присваивается значение свойства FoundFactories,
		///метод возвращает true в случае успешного выполнения поиска и false при ошибках взаимодействия с каталогом.
		///</summary>
		public static bool TrySearchFactories(this ICatalogService service, CatalogAddress address, out IEnumerable<IItemFactory> factories)
		{
			if (service == null)
				throw new ArgumentNullException("service");
			CatalogSearchResult result = service.Search(address);
			// factories is assigned from FoundFactories whatever Success is, so callers need the
			// return value to tell a failed search from a successful empty one.
			factories = result.FoundFactories;
			return result.Success;
		}
		#endregion
		#region try create unique instance
		/// <summary>
		/// Any search problem gives false with default(T). Otherwise the result is that of
		/// factory.TryCreate, and its exception is not passed back, so callers see the same false
		/// for a search miss and for a creation failure.
		/// </summary>
		public static bool TryCreateInstance<T>(this ICatalogService service, CatalogAddress address, out T instance)
		{
			IItemFactory factory;
			if (service.TrySearchSingleFactory(address, out factory) == false)
			{
				instance = default(T);
				return false;
			}
			Exception exception;
			return factory.TryCreate(out instance, out exception);
		}

		/// <summary>
		/// Same flow as the overload above, with the arguments forwarded to the factory.
		/// </summary>
		public static bool TryCreateInstance<T>(this ICatalogService service, CatalogAddress address, object[] arguments, out T instance)
		{
			IItemFactory factory;
			if (service.TrySearchSingleFactory(address, out factory) == false)
			{
				instance = default(T);
				return false;
			}
			Exception exception;
			return factory.TryCreate(arguments, out instance, out exception);
		}

		public static bool TryCreateInstance<T>(this ICatalogService service, CatalogAddress address, IServiceProvider environment, out T instance)
		{
			IItemFactory factory;
			if (service.TrySearchSingleFactory(address, out factory) == false)
			{
				instance = default(T);
				return false;
			}
			Exception exception;
			return factory.TryCreate(environment, out instance, out exception);
		}

		/// <summary>
		/// Forwards both environment and arguments; otherwise identical to the other generic
		/// TryCreateInstance overloads.
		/// </summary>
		public static bool TryCreateInstance<T>(this ICatalogService service, CatalogAddress address, IServiceProvider environment, object[] arguments, out T instance)
		{
			IItemFactory factory;
			if (service.TrySearchSingleFactory(address, out factory) == false)
			{
				instance = default(T);
				return false;
			}
			Exception exception;
			return factory.TryCreate(environment, arguments, out instance, out exception);
		}

		/// <summary>
		/// The non-generic forms set instance to null rather than default(T) when the search step
		/// fails.
		/// </summary>
		public static bool TryCreateInstance(this ICatalogService service, CatalogAddress address, Type type, out object instance)
		{
			IItemFactory factory;
			if (service.TrySearchSingleFactory(address, out factory) == false)
			{
				instance = null;
				return false;
			}
			Exception exception;
			return factory.TryCreate(type, out instance, out exception);
		}

		public static bool TryCreateInstance(this ICatalogService service, CatalogAddress address, Type type, object[] arguments, out object instance)
		{
			IItemFactory factory;
			if (service.TrySearchSingleFactory(address, out factory) == false)
			{
				instance = null;
				return false;
			}
			Exception exception;
			return factory.TryCreate(type, arguments, out instance, out exception);
		}

		public static bool TryCreateInstance(this ICatalogService service, CatalogAddress address, Type type, IServiceProvider environment, out object instance)
		{
			IItemFactory factory;
			if (service.TrySearchSingleFactory(address, out factory) == false)
			{
				instance = null;
				return false;
			}
			Exception exception;
			return factory.TryCreate(type, environment, out instance, out exception);
		}

		public static bool TryCreateInstance(this ICatalogService service, CatalogAddress address, Type type, IServiceProvider environment, object[] arguments, out object instance)
		{
			IItemFactory factory;
			if (service.TrySearchSingleFactory(address, out factory) == false)
			{
				instance = null;
				return false;
			}
			Exception exception;
			return factory.TryCreate(type, environment, arguments, out instance, out exception);
		}
		#endregion
		#region create instances
		/// <summary>
		/// SearchFactories runs immediately, so search failures throw at call time. Select is lazy,
		/// though: Create runs only while the result is enumerated, runs again on every new
		/// enumeration (giving new instances each time), and a creation failure throws in the
		/// middle of iteration. No factories gives an empty sequence.
		/// </summary>
		public static IEnumerable<T> CreateInstances<T>(this ICatalogService service, CatalogAddress address)
		{
			IEnumerable<IItemFactory> factories = service.SearchFactories(address);
			return factories.Select(f => f.Create<T>());
		}

		/// <summary>
		/// The lambda captures environment and arguments by reference, so changes made to the array
		/// contents before enumeration are seen by the Create calls.
		/// </summary>
		public static IEnumerable<T> CreateInstances<T>(this ICatalogService service, CatalogAddress address, IServiceProvider environment, object[] arguments)
		{
			IEnumerable<IItemFactory> factories = service.SearchFactories(address);
			return factories.Select(f => f.Create<T>(environment, arguments));
		}

		public static IEnumerable<T> CreateInstances<T>(this ICatalogService service, CatalogAddress address, IServiceProvider environment)
		{
			IEnumerable<IItemFactory> factories = service.SearchFactories(address);
			return factories.Select(f => f.Create<T>(environment));
		}

		public static IEnumerable<T> CreateInstances<T>(this ICatalogService service, CatalogAddress address, object[] arguments)
		{
			IEnumerable<IItemFactory> factories = service.SearchFactories(address);
			return factories.Select(f => f.Create<T>(arguments));
		}

		/// <summary>
		/// Non-generic counterparts yield objects created for the given runtime type.
		/// </summary>
		public static IEnumerable<object> CreateInstances(this ICatalogService service, CatalogAddress address, Type type)
		{
			IEnumerable<IItemFactory> factories = service.SearchFactories(address);
			return factories.Select(f => f.Create(type));
		}

		public static IEnumerable<object> CreateInstances(this ICatalogService service, CatalogAddress address, Type type, IServiceProvider environment)
		{
			IEnumerable<IItemFactory> factories = service.SearchFactories(address);
			return factories.Select(f => f.Create(type, environment));
		}

		public static IEnumerable<object> CreateInstances(this ICatalogService service, CatalogAddress address, Type type, object[] arguments)
		{
			IEnumerable<IItemFactory> factories = service.SearchFactories(address);
			return factories.Select(f => f.Create(type, arguments));
		}

		public static IEnumerable<object> CreateInstances(this ICatalogService service, CatalogAddress address, Type type, IServiceProvider environment, object[] arguments)
		{
			IEnumerable<IItemFactory> factories = service.SearchFactories(address);
			return factories.Select(f => f.Create(type, environment, arguments));
		}
		#endregion
	}
}
