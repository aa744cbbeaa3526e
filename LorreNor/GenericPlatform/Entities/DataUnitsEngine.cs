/*
 * Keeps a registry of data unit providers and resolves them by a case-insensitive key plus exact
 * parameter and result types. Providers come from RegisterProvider directly, or by reflection from
 * classes and methods marked with the data unit attributes; each provider is identified afterwards
 * by its position in the list. Lookups copy matches out under a lock and turn them into metadata
 * carrying that index. GetDataUnit later uses the index to reach the provider again, and falls
 * back to a lazy data unit when the index or the types do not match.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

#nullable enable

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Ключ единицы данных.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("DataUnitToken: {Key} (confirmed: {IsConfirmed})")]
    public sealed class DataUnitToken : IEquatable<DataUnitToken>
    {
        /// <summary>
        /// Создает ключ, не подтвержденный зарегистрированным провайдером.
        /// </summary>
        public DataUnitToken(string key)
            : this(key, false)
        {
        }

        /// <summary>
        /// Only this constructor can set the confirmed flag; the public one always passes false.
        /// </summary>
        internal DataUnitToken(string key, bool isConfirmed)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            Key = key;
            IsConfirmed = isConfirmed;
        }

        /// <summary>
        /// Ключ единицы данных.
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// Признак того, что под ключом зарегистрирован провайдер.
        /// </summary>
        public bool IsConfirmed { get; }

        /// <summary>
        /// Equality compares only the key, ignoring case, and ignores IsConfirmed. Confirmed and
        /// unconfirmed tokens for "Price" and "PRICE" are therefore all equal.
        /// </summary>
        public bool Equals(DataUnitToken? other)
        {
            return other != null && string.Equals(Key, other.Key, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as DataUnitToken);
        }

        /// <summary>
        /// Uses the same case-insensitive comparer as Equals, so tokens that are equal also hash
        /// equally.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Key);
        }

        public override string ToString()
        {
            return Key;
        }
    }

    /// <summary>
    /// Провайдер единицы данных с типом параметра <typeparamref name="TParameter"/>.
    /// </summary>
    internal interface IDataUnitProviderInstance<TParameter> : IDataUnitProviderInstance
    {
    }

    /// <summary>
    /// Реестр провайдеров единиц данных: подбирает провайдер по ключу и типам параметра и
    /// результата. Для ключа без провайдера выдает единицу данных, результат которой сообщает,
    /// что провайдер не зарегистрирован.
    /// </summary>
    internal sealed class DataUnitsEngine : IDataUnitsEngine
    {
        /// <summary>
        /// Guards the providers list. The list is only appended to, so a registration index stays
        /// valid for as long as the engine lives.
        /// </summary>
        private readonly object syncRoot = new object();
        /// <summary>
        /// A provider's index in this list is the InstanceIndex stored in the metadata built for
        /// it.
        /// </summary>
        private readonly List<IDataUnitProviderInstance> providers = new List<IDataUnitProviderInstance>();

        public string Key
        {
            get { return "DataUnits"; }
        }

        /// <summary>
        /// Регистрирует провайдер; возвращает его индекс.
        /// </summary>
        internal int RegisterProvider(IDataUnitProviderInstance provider)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            if (provider.DataUnitToken == null)
                throw new ArgumentException("У провайдера не задан ключ единицы данных.", nameof(provider));
            lock (syncRoot)
            {
                providers.Add(provider);
                // Count is read inside the same lock as Add, so the returned index is the new
                // provider's position even when registrations run concurrently.
                return providers.Count - 1;
            }
        }

        /// <summary>
        /// Регистрирует провайдеры всех классов сборки, отмеченных <see cref="DataUnitsImplementationAttribute"/>.
        /// </summary>
        internal int RegisterImplementations(Assembly assembly, DataUnitsEnvironment environment)
        {
            if (assembly == null)
                throw new ArgumentNullException(nameof(assembly));
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // When some types fail to load, ReflectionTypeLoadException.Types holds null in
                // their place. Only the types that did load are scanned.
                types = Array.FindAll(ex.Types, t => t != null);
            }
            var count = 0;
            foreach (var type in types)
            {
                // The attribute must be declared on the class itself, because inherited markings
                // are not looked up.
                if (type.IsDefined(typeof(DataUnitsImplementationAttribute), false))
                    count += RegisterImplementation(type, environment);
            }
            return count;
        }

        /// <summary>
        /// Регистрирует методы класса, отмеченные <see cref="DataUnitsProviderAttribute"/>; возвращает их число.
        /// </summary>
        internal int RegisterImplementation(Type type, DataUnitsEnvironment environment)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            if (environment == null)
                throw new ArgumentNullException(nameof(environment));
            // A single instance is created lazily and shared by every instance provider method of
            // the type. It is never created when all marked methods are static. Passing true to
            // Activator allows a non-public parameterless constructor.
            object? target = null;
            var count = 0;
            // DeclaredOnly leaves out methods inherited from base classes. Both public and
            // non-public, static and instance methods are considered.
            foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var attribute = (DataUnitsProviderAttribute?)Attribute.GetCustomAttribute(method, typeof(DataUnitsProviderAttribute), false);
                if (attribute == null)
                    continue;
                var parameters = method.GetParameters();
                // The shape must be a bool return with four parameters: the environment, a
                // by-value parameter, and two out parameters, the last typed Exception. A mismatch
                // throws, which stops the scan after any earlier methods of the type have already
                // been registered.
                if (method.ReturnType != typeof(bool) || parameters.Length != 4
                    || parameters[0].ParameterType != typeof(DataUnitsEnvironment)
                    || parameters[1].ParameterType.IsByRef
                    || !parameters[2].IsOut
                    || !parameters[3].IsOut || parameters[3].ParameterType.GetElementType() != typeof(Exception))
                {
                    throw new InvalidOperationException("Метод [" + type + "." + method.Name + "] не является провайдером единицы данных: ожидается bool "
                        + method.Name + "(DataUnitsEnvironment, TParameter, out TResult, out Exception).");
                }
                if (!method.IsStatic && target == null)
                    target = Activator.CreateInstance(type, true);
                // The closed provider type comes from the by-value parameter type and the element
                // type of the out result. For example, bool M(DataUnitsEnvironment, int, out
                // string, out Exception) yields MethodDataUnitProviderInstance<int, string>.
                var providerType = typeof(MethodDataUnitProviderInstance<,>).MakeGenericType(parameters[1].ParameterType, parameters[2].ParameterType.GetElementType()!);
                // Tokens created here are confirmed. Static methods get a null target, and
                // instance methods get the shared target.
                var provider = (IDataUnitProviderInstance)Activator.CreateInstance(providerType, new DataUnitToken(attribute.Key, true), method.IsStatic ? null : target, method, environment)!;
                RegisterProvider(provider);
                count++;
            }
            return count;
        }

        /// <summary>
        /// Returns every provider registered under the key, whatever its types, in registration
        /// order, as a new list that does not track later registrations.
        /// </summary>
        public IEnumerable<DataUnitProviderMetadata> SelectProviders(DataUnitToken token)
        {
            var result = new List<DataUnitProviderMetadata>();
            foreach (var item in Find(token, null, null))
                result.Add(DataUnitProviderMetadata.Create(CreateContext(item.Key, item.Value)));
            return result;
        }

        /// <summary>
        /// Filters by exact parameter type equality, so a provider taking object does not match a
        /// request for string.
        /// </summary>
        public IEnumerable<DataUnitProviderMetadata<TParameter>> SelectProviders<TParameter>(DataUnitToken token)
        {
            var result = new List<DataUnitProviderMetadata<TParameter>>();
            foreach (var item in Find(token, typeof(TParameter), null))
                result.Add(DataUnitProviderMetadata.Create<TParameter>(CreateContext(item.Key, item.Value)));
            return result;
        }

        /// <summary>
        /// The first registered provider with matching key and exact types wins. Later duplicates
        /// are reachable only through SelectProviders.
        /// </summary>
        public DataUnitProviderMetadata<TParameter, TResult> GetProviderMetadata<TParameter, TResult>(DataUnitToken token)
        {
            if (token == null)
                throw new ArgumentNullException(nameof(token));
            foreach (var item in Find(token, typeof(TParameter), typeof(TResult)))
                return DataUnitProviderMetadata.Create<TParameter, TResult>(CreateContext(item.Key, item.Value));
            // When nothing matches, the metadata still carries the requested types, but with an
            // unconfirmed token, index -1, a "not registered" description and no error.
            var context = new DataUnitProviderInstanceContext(new DataUnitToken(token.Key, false), typeof(TParameter), typeof(TResult),
                "Провайдер не зарегистрирован", -1, null);
            return DataUnitProviderMetadata.Create<TParameter, TResult>(context);
        }

        public DataUnit<TParameter, TResult> GetDataUnit<TParameter, TResult>(DataUnitToken token, DataUnitParameter<TParameter> parameter)
        {
            return GetDataUnit(GetProviderMetadata<TParameter, TResult>(token), parameter);
        }

        /// <summary>
        /// Resolves the provider through the index stored in the metadata, not through the token.
        /// An index of -1, one outside the list, a provider with other types, or metadata that is
        /// not IsValid all lead to a LazyDataUnit built over this engine.
        /// </summary>
        public DataUnit<TParameter, TResult> GetDataUnit<TParameter, TResult>(DataUnitProviderMetadata<TParameter, TResult> metadata, DataUnitParameter<TParameter> parameter)
        {
            if (metadata == null)
                throw new ArgumentNullException(nameof(metadata));
            if (parameter == null)
                throw new ArgumentNullException(nameof(parameter));
            IDataUnitProviderInstance? provider = null;
            lock (syncRoot)
            {
                var index = metadata.InstanceIndex;
                if (index >= 0 && index < providers.Count)
                    provider = providers[index];
            }
            var typed = provider as IDataUnitProviderInstance<TParameter, TResult>;
            if (typed != null && metadata.IsValid)
                return typed.GetDataUnit(metadata, parameter);
            return new LazyDataUnit<TParameter, TResult>(this, metadata, parameter);
        }

        /// <summary>
        /// Matching runs under the lock and the pairs of index and provider are copied out, so
        /// callers iterate without holding it. A null parameter or result type means that filter is
        /// skipped.
        /// </summary>
        private List<KeyValuePair<int, IDataUnitProviderInstance>> Find(DataUnitToken token, Type? parameterType, Type? resultType)
        {
            if (token == null)
                throw new ArgumentNullException(nameof(token));
            var result = new List<KeyValuePair<int, IDataUnitProviderInstance>>();
            lock (syncRoot)
            {
                for (var i = 0; i < providers.Count; i++)
                {
                    var provider = providers[i];
                    if (!provider.DataUnitToken.Equals(token))
                        continue;
                    if (parameterType != null && provider.ParameterType != parameterType)
                        continue;
                    if (resultType != null && provider.ResultType != resultType)
                        continue;
                    result.Add(new KeyValuePair<int, IDataUnitProviderInstance>(i, provider));
                }
            }
            return result;
        }

        /// <summary>
        /// The token is rebuilt as confirmed with the provider's key. The provider's current Error
        /// is copied into the context at the moment of the lookup.
        /// </summary>
        private static DataUnitProviderInstanceContext CreateContext(int index, IDataUnitProviderInstance provider)
        {
            return new DataUnitProviderInstanceContext(new DataUnitToken(provider.DataUnitToken.Key, true), provider.ParameterType,
                provider.ResultType, provider.ProviderDescription, index, provider.Error!);
        }
    }
}
