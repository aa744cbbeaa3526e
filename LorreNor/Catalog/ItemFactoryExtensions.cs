/*
 * Overloads over IItemFactory that all end in its five-argument TryCreate(Type, IServiceProvider,
 * CreationParameters, out object, out Exception). An omitted environment is passed as null and
 * omitted arguments as CreationParameters.Default, while supplied arguments are wrapped in a new
 * CreationParameters. The Create forms turn a false result into InvalidOperationException with the
 * factory's exception as the inner exception. The TryCreate forms return that false and that
 * exception unchanged, and the generic forms cast the resulting object to T.
 */
using System;
namespace LorreNor.Catalog
{
	///<summary>
	///Методы-расширения  для интерфейса LorreNor.Catalog.IItemFactory
	///</summary>
	public static class ItemFactoryExtensions
	{
		#region try and create generic
		public static T Create<T>(this IItemFactory factory)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			object instance;
			Exception error;
			// No environment and no arguments: null and CreationParameters.Default are passed.
			if (factory.TryCreate(typeof(T), null, CreationParameters.Default, out instance, out error) == false)
				throw new InvalidOperationException("Не удалось создать экземпляр элемента.", error);
			// The cast throws InvalidCastException if the factory succeeds with an object that is
			// not a T. For a value-type T, a null result throws NullReferenceException on
			// unboxing.
			return (T)instance;
		}

		public static T Create<T>(this IItemFactory factory, IServiceProvider environment, object[] arguments)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			// When given explicitly, arguments and environment must both be non-null. Arguments is
			// checked first, so with both null the ArgumentNullException names arguments. An empty
			// array is accepted and still wrapped in a new CreationParameters rather than Default.
			if (arguments == null)
				throw new ArgumentNullException("arguments");
			if (environment == null)
				throw new ArgumentNullException("environment");
			object instance;
			Exception error;
			if (factory.TryCreate(typeof(T), environment, new CreationParameters(arguments), out instance, out error) == false)
				throw new InvalidOperationException("Не удалось создать экземпляр элемента.", error);
			return (T)instance;
		}

		public static T Create<T>(this IItemFactory factory, IServiceProvider environment)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			if (environment == null)
				throw new ArgumentNullException("environment");
			object instance;
			Exception error;
			if (factory.TryCreate(typeof(T), environment, CreationParameters.Default, out instance, out error) == false)
				throw new InvalidOperationException("Не удалось создать экземпляр элемента.", error);
			return (T)instance;

		}

		public static T Create<T>(this IItemFactory factory, object[] arguments)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			if (arguments == null)
				throw new ArgumentNullException("arguments");
			object instance;
			Exception error;
			// The overloads without an environment parameter are the only way to create with a
			// null environment.
			if (factory.TryCreate(typeof(T), null, new CreationParameters(arguments), out instance, out error) == false)
				throw new InvalidOperationException("Не удалось создать экземпляр элемента.", error);
			return (T)instance;
		}
		#endregion
		#region try generic
		public static bool TryCreate<T>(this IItemFactory factory, out T instance, out Exception exception)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			object _instance;
			// exception is written directly by the factory, so after a successful call it holds
			// whatever the factory assigned.
			if (factory.TryCreate(typeof(T), null, CreationParameters.Default, out _instance, out exception) == false)
			{
				// On failure any object the factory put in _instance is ignored and instance gets
				// default(T).
				instance = default(T);
				return false;
			}
			// The cast runs only after success; a wrong type throws InvalidCastException rather
			// than returning false.
			instance = (T)_instance;
			return true;

		}

		public static bool TryCreate<T>(this IItemFactory factory, IServiceProvider environment, object[] arguments, out T instance, out Exception exception)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			if (arguments == null)
				throw new ArgumentNullException("arguments");
			if (environment == null)
				throw new ArgumentNullException("environment");
			object _instance;
			if (factory.TryCreate(typeof(T), environment, new CreationParameters(arguments), out _instance, out exception) == false)
			{
				instance = default(T);
				return false;
			}
			instance = (T)_instance;
			return true;
		}

		public static bool TryCreate<T>(this IItemFactory factory, IServiceProvider environment, out T instance, out Exception exception)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			if (environment == null)
				throw new ArgumentNullException("environment");
			object _instance;
			if (factory.TryCreate(typeof(T), environment, CreationParameters.Default, out _instance, out exception) == false)
			{
				instance = default(T);
				return false;
			}
			instance = (T)_instance;
			return true;
		}

		public static bool TryCreate<T>(this IItemFactory factory, object[] arguments, out T instance, out Exception exception)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			if (arguments == null)
				throw new ArgumentNullException("arguments");
			object _instance;
			if (factory.TryCreate(typeof(T), null, new CreationParameters(arguments), out _instance, out exception) == false)
			{
				instance = default(T);
				return false;
			}
			instance = (T)_instance;
			return true;
		}
		#endregion
		#region create	
		public static object Create(this IItemFactory factory, Type type)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			object instance;
			Exception error;
			// The object is returned without being checked against type; type itself is not
			// null-checked here and is passed on to the factory.
			if (factory.TryCreate(type, null, CreationParameters.Default, out instance, out error) == false)
				throw new InvalidOperationException("Не удалось создать экземпляр элемента.", error);
			return instance;
		}

		public static object Create(this IItemFactory factory, Type type, IServiceProvider environment, object[] arguments)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			if (arguments == null)
				throw new ArgumentNullException("arguments");
			if (environment == null)
				throw new ArgumentNullException("environment");
			object instance;
			Exception error;
			if (factory.TryCreate(type, environment, new CreationParameters(arguments), out instance, out error) == false)
				throw new InvalidOperationException("Не удалось создать экземпляр элемента.", error);
			return instance;
		}

		public static object Create(this IItemFactory factory, Type type, IServiceProvider environment)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			if (environment == null)
				throw new ArgumentNullException("environment");
			object instance;
			Exception error;
			if (factory.TryCreate(type, environment, CreationParameters.Default, out instance, out error) == false)
				throw new InvalidOperationException("Не удалось создать экземпляр элемента.", error);
			return instance;
		}

		public static object Create(this IItemFactory factory, Type type, object[] arguments)
		{
				if (factory == null)
				throw new ArgumentNullException("factory");
			if (arguments == null)
				throw new ArgumentNullException("arguments");
			object instance;
			Exception error;
			if (factory.TryCreate(type, null, new CreationParameters(arguments), out instance, out error) == false)
				throw new InvalidOperationException("Не удалось создать экземпляр элемента.", error);
			return instance;
		}
		#endregion
		#region try
		/// <summary>
		/// A null factory throws; everything else goes straight to the factory, whose return value
		/// and exception are passed back.
		/// </summary>
		public static bool TryCreate(this IItemFactory factory, Type typeToCreate, out object instance, out Exception exception)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			return factory.TryCreate(typeToCreate, null, CreationParameters.Default, out instance, out exception);
		}

		public static bool TryCreate(this IItemFactory factory, Type typeToCreate, IServiceProvider environment, object[] arguments, out object instance, out Exception exception)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			// Even in the Try forms a null arguments or environment throws ArgumentNullException
			// instead of returning false.
			if (arguments == null)
				throw new ArgumentNullException("arguments");
			if (environment == null)
				throw new ArgumentNullException("environment");
			return factory.TryCreate(typeToCreate, environment, new CreationParameters(arguments), out instance, out exception);
		}

		public static bool TryCreate(this IItemFactory factory, Type typeToCreate, IServiceProvider environment, out object instance, out Exception exception)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			if (environment == null)
				throw new ArgumentNullException("environment");
			return factory.TryCreate(typeToCreate, environment, CreationParameters.Default, out instance, out exception);
		}

		public static bool TryCreate(this IItemFactory factory, Type typeToCreate, object[] arguments, out object instance, out Exception exception)
		{
			if (factory == null)
				throw new ArgumentNullException("factory");
			if (arguments == null)
				throw new ArgumentNullException("arguments");
			return factory.TryCreate(typeToCreate, null, new CreationParameters(arguments), out instance, out exception);
		}
		#endregion
	}
}
