using System;
using System.Collections.Generic;
#if SERVUCE_CONTRACTS
using LanneTra.ServiceContracts;
#endif

namespace LorreNor.Shared
{
	/// <summary>
	/// Класс обеспечивает возврат пустой коллекции
	/// </summary>
	public sealed class NullReadOnlyServiceCollection: IReadOnlyServiceCollection
	{
		internal static readonly NullReadOnlyServiceCollection ServiceCollection = new NullReadOnlyServiceCollection();

		private NullReadOnlyServiceCollection()
		{ 
			
		}

		object IServiceProvider.GetService(Type service)
		{
			return null;
		}

		bool IReadOnlyServiceCollection.Contains(Type serviceType)
		{
			return false;
		}

		bool IReadOnlyServiceCollection.Contains<TService>()
		{
			return false;
		}

		object IReadOnlyServiceCollection.Get(Type serviceType)
		{
			throw new KeyNotFoundException(string.Format("NullReadOnlyServiceCollection: Сервиса с типом: [{0}] не зарегистрировано", serviceType));
		}

		TService IReadOnlyServiceCollection.Get<TService>()
		{
			throw new KeyNotFoundException(string.Format("NullReadOnlyServiceCollection: Сервиса с типом: [{0}] не зарегистрировано", typeof(TService)));
		}

		bool IReadOnlyServiceCollection.TryGet(Type serviceType, out object serviceInstance)
		{
			serviceInstance = null;
			return false;
		}

		bool IReadOnlyServiceCollection.TryGet<TService>(out TService serviceInstance)
		{
			serviceInstance = default(TService);
			return false;
		}

		object IReadOnlyServiceCollection.Resolve(Type serviceType)
		{
			throw new NotSupportedException(string.Format("NullReadOnlyServiceCollection: Данное окружение не может построить тип: [{0}].", serviceType));
		}

		TService IReadOnlyServiceCollection.Resolve<TService>()
		{
			throw new NotSupportedException(string.Format("NullReadOnlyServiceCollection: Данное окружение не может построить тип: [{0}].", typeof(TService)));
		}
	}
}
