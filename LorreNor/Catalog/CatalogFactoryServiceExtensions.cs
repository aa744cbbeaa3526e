/*
 * Extension methods on ICatalogFactoryService that find item factories at a catalog address and
 * have them create instances. All of them are marked Obsolete as warnings only. The Uri overloads
 * convert the Uri to CatalogAddress by explicit cast. When given an argument sequence, they first
 * copy it into an array, then delegate to the CatalogAddress overloads. Those overloads go through
 * one of four search helpers, each calling service.Search once. Single-instance creation needs
 * exactly one factory, multi-instance creation wraps the found factories in a lazy projection, and
 * the Try variants return false for search failures or wrong counts instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Static holder for the extension methods; it has no fields, so each call works only on its
	/// arguments and the service passed in.
	/// </summary>
	public static class CatalogFactoryServiceExtensions
	{
		//
		// Методы создания экземпляров через Uri
		//

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static object CreateInstance(this ICatalogFactoryService service, Uri address, Type type)
		{
			// Converts the Uri through the explicit CatalogAddress conversion and forwards to the
			// CatalogAddress overload, which throws CatalogException unless exactly one factory is
			// found; a null service is rejected there, after the conversion has already run.
			return service.CreateInstance((CatalogAddress)address, type);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static object CreateInstance(this ICatalogFactoryService service, Uri address, Type type, IServiceProvider environment)
		{
			// Same route as the overload above; environment is handed on unchecked to the
			// factory's Create.
			return service.CreateInstance((CatalogAddress)address, type, environment);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static object CreateInstance(this ICatalogFactoryService service, Uri address, Type type, IEnumerable<object> arguments)
		{
			// The sequence is checked here because calling ToArray on null would report the
			// parameter as source instead; this check runs before any check of service.
			if (arguments == null) throw new ArgumentNullException("arguments");
			// ToArray enumerates the sequence once, so a lazy or one-shot sequence is read before
			// the search runs and the factory receives a fixed array.
			return service.CreateInstance((CatalogAddress)address, type, arguments.ToArray());
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static object CreateInstance(this ICatalogFactoryService service, Uri address, Type type, IServiceProvider environment, IEnumerable<object> arguments)
		{
			// Same null rule as the overload without environment; environment itself is not
			// checked here and goes on as given.
			if (arguments == null) throw new ArgumentNullException("arguments");
			return service.CreateInstance((CatalogAddress)address, type, environment, arguments.ToArray());
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static T CreateInstance<T>(this ICatalogFactoryService service, Uri address)
		{
			// T is passed on as the generic argument, so the type to create is fixed at compile
			// time rather than by a Type value.
			return service.CreateInstance<T>((CatalogAddress)address);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static T CreateInstance<T>(this ICatalogFactoryService service, Uri address, IServiceProvider environment)
		{
			return service.CreateInstance<T>((CatalogAddress)address, environment);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static T CreateInstance<T>(this ICatalogFactoryService service, Uri address, IEnumerable<object> arguments)
		{
			if (arguments == null) throw new ArgumentNullException("arguments");
			// The materialised array goes to the object[] overload, which calls
			// Create<T>(arguments) on the single factory found.
			return service.CreateInstance<T>((CatalogAddress)address, arguments.ToArray());
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static T CreateInstance<T>(this ICatalogFactoryService service, Uri address, IServiceProvider environment, IEnumerable<object> arguments)
		{
			if (arguments == null) throw new ArgumentNullException("arguments");
			return service.CreateInstance<T>((CatalogAddress)address, environment, arguments.ToArray());
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static IEnumerable<object> CreateInstances(this ICatalogFactoryService service, Uri address, Type type)
		{
			// Returns the lazy sequence built by the CatalogAddress overload: the search, and its
			// CatalogException on failure, happens during this call, but no factory creates
			// anything until the result is enumerated.
			return service.CreateInstances((CatalogAddress)address, type);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static IEnumerable<object> CreateInstances(this ICatalogFactoryService service, Uri address, Type type, IServiceProvider environment)
		{
			return service.CreateInstances((CatalogAddress)address, type, environment);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static IEnumerable<object> CreateInstances(this ICatalogFactoryService service, Uri address, Type type, IEnumerable<object> arguments)
		{
			if (arguments == null) throw new ArgumentNullException("arguments");
			// Because the array is made here once, every factory found receives the same array
			// instance when the result is enumerated.
			return service.CreateInstances((CatalogAddress)address, type, arguments.ToArray());
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static IEnumerable<object> CreateInstances(this ICatalogFactoryService service, Uri address, Type type, IServiceProvider environment, IEnumerable<object> arguments)
		{
			if (arguments == null) throw new ArgumentNullException("arguments");
			return service.CreateInstances((CatalogAddress)address, type, environment, arguments.ToArray());
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static IEnumerable<T> CreateInstances<T>(this ICatalogFactoryService service, Uri address)
		{
			// Each element of the result is a T created by a separate factory; since the
			// projection is deferred, enumerating the result twice runs the factories again.
			return service.CreateInstances<T>((CatalogAddress)address);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static IEnumerable<T> CreateInstances<T>(this ICatalogFactoryService service, Uri address, IServiceProvider environment)
		{
			return service.CreateInstances<T>((CatalogAddress)address, environment);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static IEnumerable<T> CreateInstances<T>(this ICatalogFactoryService service, Uri address, IEnumerable<object> arguments)
		{
			if (arguments == null) throw new ArgumentNullException("arguments");
			// The argument sequence is copied once here and the copy is shared by all factories in
			// the returned sequence.
			return service.CreateInstances<T>((CatalogAddress)address, arguments.ToArray());
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static IEnumerable<T> CreateInstances<T>(this ICatalogFactoryService service, Uri address, IServiceProvider environment, IEnumerable<object> arguments)
		{
			if (arguments == null) throw new ArgumentNullException("arguments");
			return service.CreateInstances<T>((CatalogAddress)address, environment, arguments.ToArray());
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static bool TryToCreateInstance<T>(this ICatalogFactoryService service, Uri address, out T instance)
		{
			// The Uri-based TryToCreateInstance maps onto TryCreateInstance; a search that fails
			// or finds zero or several factories yields false with instance set to default.
			return service.TryCreateInstance<T>((CatalogAddress)address, out instance);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static bool TryToCreateInstance<T>(this ICatalogFactoryService service, Uri address, IEnumerable<object> arguments, out T instance)
		{
			// This null check throws rather than returning false, so a null argument sequence is a
			// caller error even on the Try path.
			if (arguments == null) throw new ArgumentNullException(nameof(arguments));
			return service.TryCreateInstance<T>((CatalogAddress)address, arguments.ToArray(), out instance);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static bool TryToCreateInstance<T>(this ICatalogFactoryService service, Uri address, IServiceProvider environment, out T instance)
		{
			// T is inferred from the out parameter, so this calls the generic environment
			// overload.
			return service.TryCreateInstance((CatalogAddress)address, environment, out instance);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static bool TryToCreateInstance<T>(this ICatalogFactoryService service, Uri address, IServiceProvider environment, IEnumerable<object> arguments, out T instance)
		{
			if (arguments == null) throw new ArgumentNullException(nameof(arguments));
			return service.TryCreateInstance((CatalogAddress)address, environment, arguments.ToArray(), out instance);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static bool TryToCreateInstance(this ICatalogFactoryService service, Uri address, Type type, out object instance)
		{
			// Non-generic form: the instance comes back as object and type selects what the
			// factory builds.
			return service.TryCreateInstance((CatalogAddress)address, type, out instance);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static bool TryToCreateInstance(this ICatalogFactoryService service, Uri address, Type type, IEnumerable<object> arguments, out object instance)
		{
			if (arguments == null) throw new ArgumentNullException(nameof(arguments));
			return service.TryCreateInstance((CatalogAddress)address, type, arguments.ToArray(), out instance);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static bool TryToCreateInstance(this ICatalogFactoryService service, Uri address, Type type, IServiceProvider environment, out object instance)
		{
			return service.TryCreateInstance((CatalogAddress)address, type, environment, out instance);
		}

		[Obsolete("Методы работы с сервисами логического каталога по Uri устарели. Необходимо использовать эквивалентные методы для CatalogAddress.", false)]
		public static bool TryToCreateInstance(this ICatalogFactoryService service, Uri address, Type type, IServiceProvider environment, IEnumerable<object> arguments, out object instance)
		{
			if (arguments == null) throw new ArgumentNullException(nameof(arguments));
			// Fullest non-generic Try form; only the argument sequence is checked before it is
			// copied and passed on.
			return service.TryCreateInstance((CatalogAddress)address, type, environment, arguments.ToArray(), out instance);
		}

		//
		// Методы поиска фабрик
		//

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static IItemFactory SearchSingleFactory(this ICatalogFactoryService service, CatalogAddress address)
		{
			// Service is checked before Search is called; address is not checked here and goes to
			// Search as given.
			if (service == null) throw new ArgumentNullException(nameof(service));
			// Search runs once; its result carries the success flag, the error text, any
			// infrastructure exception and the factories found.
			var catalogSearchResult = service.Search(address);
			// On failure the search's own error message is appended to the address text, and its
			// InfrastructureException is passed along with the CatalogException.
			if (!catalogSearchResult.Success) throw new CatalogException(CatalogErrorCode.FailedResult, "Ошибка поиска единственного элемента каталога по адресу [" + address.ToString() + "]: " + catalogSearchResult.GetErrorMessage(), catalogSearchResult.InfrastructureException);
			// The enumerator is taken by hand inside using, so it is disposed on every exit path
			// including the throws below, and at most two elements are ever read.
			using (var factoryIterator = catalogSearchResult.FoundFactories.GetEnumerator())
			{
				var nextFactoryIterator = factoryIterator.MoveNext();
				// An empty result throws CatalogException with NoResults, its message built from
				// the address and the default text for that code.
				if (nextFactoryIterator == false) throw new CatalogException(CatalogErrorCode.NoResults, "Ошибка поиска единственного элемента каталога по адресу [" + address.ToString() + "]: " + CatalogException.GetDefaultErrorCodeMessage(CatalogErrorCode.NoResults));
				var factory = factoryIterator.Current;
				// A second MoveNext checks for uniqueness without counting the rest: for factories
				// [A] it returns false and A is returned; for [A, B] it returns true and
				// MultipleResults is thrown without reading further.
				nextFactoryIterator = factoryIterator.MoveNext();
				if (nextFactoryIterator == true) throw new CatalogException(CatalogErrorCode.MultipleResults, "Ошибка поиска единственного элемента каталога по адресу [" + address.ToString() + "]: " + CatalogException.GetDefaultErrorCodeMessage(CatalogErrorCode.MultipleResults));
				return factory;
			}
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static IEnumerable<IItemFactory> SearchFactories(this ICatalogFactoryService service, CatalogAddress address)
		{
			// Unlike SearchSingleFactory there is no count check, so an empty sequence is a valid
			// result here.
			if (service == null) throw new ArgumentNullException(nameof(service));
			var catalogSearchResult = service.Search(address);
			if (!catalogSearchResult.Success) throw new CatalogException(CatalogErrorCode.FailedResult, "Ошибка поиска элементов каталога по адресу [" + address.ToString() + "]: " + catalogSearchResult.GetErrorMessage(), catalogSearchResult.InfrastructureException);
			// No copy is made here: the caller enumerates FoundFactories whenever and as often as
			// it chooses.
			return catalogSearchResult.FoundFactories;
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static bool TrySearchSingleFactory(this ICatalogFactoryService service, CatalogAddress address, out IItemFactory factory)
		{
			// Only a null service throws; Search and the enumeration are not wrapped, so
			// exceptions from them still propagate.
			if (service == null) throw new ArgumentNullException(nameof(service));
			var catalogSearchResult = service.Search(address);
			// A failed search gives false with no error detail; callers that need the message must
			// use SearchSingleFactory.
			if (!catalogSearchResult.Success)
			{
				factory = null;
				return false;
			}
			// Same two-step MoveNext test as SearchSingleFactory, with each failing case turned
			// into false and a null factory.
			using (var factoryIterator = catalogSearchResult.FoundFactories.GetEnumerator())
			{
				var nextFactoryIterator = factoryIterator.MoveNext();
				if (nextFactoryIterator == false)
				{
					factory = null;
					return false;
				}
				var foundFactory = factoryIterator.Current;
				nextFactoryIterator = factoryIterator.MoveNext();
				// Several matches are treated the same as none, so the caller cannot tell the two
				// apart from the result.
				if (nextFactoryIterator == true)
				{
					factory = null;
					return false;
				}
				factory = foundFactory;
				return true;
			}
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static bool TrySearchFactories(this ICatalogFactoryService service, CatalogAddress address, out IEnumerable<IItemFactory> factories)
		{
			// Unlike the other search helpers, an unsuccessful search does not throw here;
			// factories is taken from FoundFactories in every case and the return value is only
			// the Success flag, so factories holds matches only when true is returned.
			if (service == null) throw new ArgumentNullException(nameof(service));
			var catalogSearchResult = service.Search(address);
			factories = catalogSearchResult.FoundFactories;
			return catalogSearchResult.Success;
		}

		//
		// Методы создания экземпляров через CatalogAddress
		//

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static object CreateInstance(this ICatalogFactoryService service, CatalogAddress address, Type type)
		{
			// SearchSingleFactory throws on failure, on no factory and on several, so Create is
			// reached only with exactly one factory.
			var factory = service.SearchSingleFactory(address);
			return factory.Create(type);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static object CreateInstance(this ICatalogFactoryService service, CatalogAddress address, Type type, IServiceProvider environment)
		{
			var factory = service.SearchSingleFactory(address);
			return factory.Create(type, environment);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static object CreateInstance(this ICatalogFactoryService service, CatalogAddress address, Type type, object[] arguments)
		{
			var factory = service.SearchSingleFactory(address);
			// arguments is passed to the factory as given, with no null check at this level.
			return factory.Create(type, arguments);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static object CreateInstance(this ICatalogFactoryService service, CatalogAddress address, Type type, IServiceProvider environment, object[] arguments)
		{
			var factory = service.SearchSingleFactory(address);
			return factory.Create(type, environment, arguments);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static T CreateInstance<T>(this ICatalogFactoryService service, CatalogAddress address)
		{
			var factory = service.SearchSingleFactory(address);
			// Create<T> on the factory decides how T is built; this method adds only the
			// single-factory search before it.
			return factory.Create<T>();
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static T CreateInstance<T>(this ICatalogFactoryService service, CatalogAddress address, IServiceProvider environment)
		{
			var factory = service.SearchSingleFactory(address);
			return factory.Create<T>(environment);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static T CreateInstance<T>(this ICatalogFactoryService service, CatalogAddress address, object[] arguments)
		{
			var factory = service.SearchSingleFactory(address);
			return factory.Create<T>(arguments);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static T CreateInstance<T>(this ICatalogFactoryService service, CatalogAddress address, IServiceProvider environment, object[] arguments)
		{
			var factory = service.SearchSingleFactory(address);
			// Same single-factory route; environment and arguments reach Create<T> in that order.
			return factory.Create<T>(environment, arguments);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static IEnumerable<object> CreateInstances(this ICatalogFactoryService service, CatalogAddress address, Type type)
		{
			// SearchFactories runs now and throws on an unsuccessful search; the Select below is
			// deferred, so each f.Create call happens only as the caller enumerates, and
			// exceptions from a factory surface at that point.
			var factories = service.SearchFactories(address);
			return factories.Select(f => f.Create(type));
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static IEnumerable<object> CreateInstances(this ICatalogFactoryService service, CatalogAddress address, Type type, IServiceProvider environment)
		{
			var factories = service.SearchFactories(address);
			// environment is captured by the lambda and shared by every factory call.
			return factories.Select(f => f.Create(type, environment));
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static IEnumerable<object> CreateInstances(this ICatalogFactoryService service, CatalogAddress address, Type type, object[] arguments)
		{
			var factories = service.SearchFactories(address);
			// The same arguments array is captured and passed to each factory in turn.
			return factories.Select(f => f.Create(type, arguments));
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static IEnumerable<object> CreateInstances(this ICatalogFactoryService service, CatalogAddress address, Type type, IServiceProvider environment, object[] arguments)
		{
			var factories = service.SearchFactories(address);
			return factories.Select(f => f.Create(type, environment, arguments));
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static IEnumerable<T> CreateInstances<T>(this ICatalogFactoryService service, CatalogAddress address)
		{
			var factories = service.SearchFactories(address);
			// An empty search result gives an empty sequence, not an exception, unlike the
			// single-instance CreateInstance<T>.
			return factories.Select(f => f.Create<T>());
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static IEnumerable<T> CreateInstances<T>(this ICatalogFactoryService service, CatalogAddress address, IServiceProvider environment)
		{
			var factories = service.SearchFactories(address);
			return factories.Select(f => f.Create<T>(environment));
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static IEnumerable<T> CreateInstances<T>(this ICatalogFactoryService service, CatalogAddress address, object[] arguments)
		{
			var factories = service.SearchFactories(address);
			return factories.Select(f => f.Create<T>(arguments));
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static IEnumerable<T> CreateInstances<T>(this ICatalogFactoryService service, CatalogAddress address, IServiceProvider environment, object[] arguments)
		{
			var factories = service.SearchFactories(address);
			return factories.Select(f => f.Create<T>(environment, arguments));
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static bool TryCreateInstance<T>(this ICatalogFactoryService service, CatalogAddress address, out T instance)
		{
			// Any search outcome other than exactly one factory ends here with false and instance
			// set to default(T), for example null for reference types and 0 for int.
			if (!service.TrySearchSingleFactory(address, out IItemFactory factory))
			{
				instance = default;
				return false;
			}
			// The result of TryCreate is returned directly; its last out value is discarded, so
			// only success or failure and the instance reach the caller.
			return factory.TryCreate(out instance, out _);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static bool TryCreateInstance<T>(this ICatalogFactoryService service, CatalogAddress address, object[] arguments, out T instance)
		{
			if (!service.TrySearchSingleFactory(address, out IItemFactory factory))
			{
				instance = default;
				return false;
			}
			// arguments goes to TryCreate as given; no null check is made on this path.
			return factory.TryCreate(arguments, out instance, out _);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static bool TryCreateInstance<T>(this ICatalogFactoryService service, CatalogAddress address, IServiceProvider environment, out T instance)
		{
			if (!service.TrySearchSingleFactory(address, out IItemFactory factory))
			{
				instance = default;
				return false;
			}
			return factory.TryCreate(environment, out instance, out _);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static bool TryCreateInstance<T>(this ICatalogFactoryService service, CatalogAddress address, IServiceProvider environment, object[] arguments, out T instance)
		{
			if (!service.TrySearchSingleFactory(address, out IItemFactory factory))
			{
				instance = default;
				return false;
			}
			return factory.TryCreate(environment, arguments, out instance, out _);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static bool TryCreateInstance(this ICatalogFactoryService service, CatalogAddress address, Type type, out object instance)
		{
			if (!service.TrySearchSingleFactory(address, out IItemFactory factory))
			{
				// The non-generic overloads set instance to null, since the out type is object.
				instance = null;
				return false;
			}
			// type chooses what the factory builds; the out object is filled by TryCreate and the
			// extra out value it reports is dropped.
			return factory.TryCreate(type, out instance, out _);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static bool TryCreateInstance(this ICatalogFactoryService service, CatalogAddress address, Type type, object[] arguments, out object instance)
		{
			if (!service.TrySearchSingleFactory(address, out IItemFactory factory))
			{
				instance = null;
				return false;
			}
			return factory.TryCreate(type, arguments, out instance, out _);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static bool TryCreateInstance(this ICatalogFactoryService service, CatalogAddress address, Type type, IServiceProvider environment, out object instance)
		{
			if (!service.TrySearchSingleFactory(address, out IItemFactory factory))
			{
				instance = null;
				return false;
			}
			return factory.TryCreate(type, environment, out instance, out _);
		}

		[Obsolete("Методы сервиса фабрики логического каталога устарели. Необходимо использовать эквивалентые методы сервиса логического каталога ICatalogService.", false)]
		public static bool TryCreateInstance(this ICatalogFactoryService service, CatalogAddress address, Type type, IServiceProvider environment, object[] arguments, out object instance)
		{
			if (!service.TrySearchSingleFactory(address, out IItemFactory factory))
			{
				instance = null;
				return false;
			}
			// Fullest overload: type, environment and arguments are passed straight on to
			// TryCreate in this order.
			return factory.TryCreate(type, environment, arguments, out instance, out _);
		}
	}
}
