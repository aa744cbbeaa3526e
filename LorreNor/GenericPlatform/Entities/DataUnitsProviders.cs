/*
 * Defines the attributes that mark provider classes and methods, the environment handed to each
 * provider, and the method-backed provider that the engine creates by reflection. The provider
 * binds the marked method once to a typed delegate. Each data unit it produces calls that delegate
 * with the environment and the parameter, and turns both a false return and a thrown exception
 * into a failed result instead of letting the exception escape.
 */
using System;
using System.Reflection;
using LorreNor.Shared;

#nullable enable

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Отмечает класс, методы которого являются провайдерами единиц данных.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class DataUnitsImplementationAttribute : Attribute
    {
    }

    /// <summary>
    /// Отмечает метод-провайдер единицы данных с ключом <see cref="Key"/>. Сигнатура метода:
    /// <c>bool M(DataUnitsEnvironment environment, TParameter parameter, out TResult result, out Exception exception)</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class DataUnitsProviderAttribute : Attribute
    {
        /// <summary>
        /// The key is later matched case-insensitively against requested tokens, since it becomes a
        /// DataUnitToken.
        /// </summary>
        public DataUnitsProviderAttribute(string key)
        {
            Key = key ?? throw new ArgumentNullException(nameof(key));
        }

        public string Key { get; }
    }

    /// <summary>
    /// Окружение, в котором исполняются провайдеры единиц данных.
    /// </summary>
    public sealed class DataUnitsEnvironment
    {
        /// <summary>
        /// One environment instance is passed to every provider registered with it, so all of them
        /// see the same service collection.
        /// </summary>
        private readonly IReadOnlyServiceCollection serviceCollection;

        public DataUnitsEnvironment(IReadOnlyServiceCollection serviceCollection)
        {
            this.serviceCollection = serviceCollection ?? throw new ArgumentNullException(nameof(serviceCollection));
        }

        /// <summary>
        /// Сервисы окружения.
        /// </summary>
        public IReadOnlyServiceCollection GetServiceCollection()
        {
            return serviceCollection;
        }
    }

    /// <summary>
    /// Провайдер единицы данных — метод класса, отмеченного <see cref="DataUnitsImplementationAttribute"/>.
    /// </summary>
    internal sealed class MethodDataUnitProviderInstance<TParameter, TResult> : IDataUnitProviderInstance<TParameter, TResult>
    {
        /// <summary>
        /// Mirrors the signature the engine checks before construction, so the delegate can be
        /// bound to the marked method without per-call reflection.
        /// </summary>
        private delegate bool ProviderMethod(DataUnitsEnvironment environment, TParameter parameter, out TResult result, out Exception exception);

        private readonly ProviderMethod method;
        private readonly DataUnitsEnvironment environment;

        /// <summary>
        /// Static methods bind without a target. Instance methods bind to the supplied target.
        /// Delegate.CreateDelegate throws ArgumentException if the method cannot bind to this
        /// delegate shape.
        /// </summary>
        public MethodDataUnitProviderInstance(DataUnitToken token, object? target, MethodInfo methodInfo, DataUnitsEnvironment environment)
        {
            DataUnitToken = token ?? throw new ArgumentNullException(nameof(token));
            this.environment = environment ?? throw new ArgumentNullException(nameof(environment));
            method = (ProviderMethod)(methodInfo.IsStatic
                ? Delegate.CreateDelegate(typeof(ProviderMethod), methodInfo)
                : Delegate.CreateDelegate(typeof(ProviderMethod), target, methodInfo));
            // The declaring type and method name appear in failure messages and in provider
            // metadata.
            ProviderDescription = methodInfo.DeclaringType + "." + methodInfo.Name;
        }

        public DataUnitToken DataUnitToken { get; }

        public Type ParameterType => typeof(TParameter);

        public Type ResultType => typeof(TResult);

        public string ProviderDescription { get; }

        /// <summary>
        /// Settable from outside; the engine copies its current value into each metadata context it
        /// builds.
        /// </summary>
        public Exception? Error { get; set; }

        /// <summary>
        /// Each call builds a new data unit over the same bound method and environment.
        /// </summary>
        public DataUnit<TParameter, TResult> GetDataUnit(DataUnitProviderMetadata<TParameter, TResult> metadata, DataUnitParameter<TParameter> parameter)
        {
            return new ProviderDataUnit(metadata, parameter, this);
        }

        private sealed class ProviderDataUnit : DataUnit<TParameter, TResult>
        {
            private readonly MethodDataUnitProviderInstance<TParameter, TResult> provider;

            public ProviderDataUnit(DataUnitProviderMetadata<TParameter, TResult> metadata, DataUnitParameter<TParameter> parameter, MethodDataUnitProviderInstance<TParameter, TResult> provider)
                : base(metadata, parameter)
            {
                this.provider = provider;
            }

            /// <summary>
            /// Runs in two guarded stages. If reading the parameter throws, the result is failed
            /// with default values and a wrapped exception. If the provider returns false, its own
            /// out exception is kept together with the parameter value. If the provider throws, the
            /// exception is wrapped with the provider description. The given version is copied into
            /// every result.
            /// </summary>
            protected override DataUnitResult<TParameter, TResult> InvokeProvider(DataUnitParameter<TParameter> parameter, int version)
            {
                TParameter value;
                try
                {
                    value = parameter.GetParameter();
                }
                catch (Exception ex)
                {
                    var failure = new DataUnitProviderExecuteException(
                        $"При получении параметра с типом: [{typeof(TParameter)}] для исполнения провайдера [{DataUnitToken.Key}] возникло исключение.", ex);
                    return new DataUnitResult<TParameter, TResult>(false, failure, version, default(TResult)!, default(TParameter)!);
                }
                try
                {
                    // The nested class reads the outer provider's private delegate and environment
                    // directly.
                    if (provider.method(provider.environment, value, out var result, out var exception))
                        return new DataUnitResult<TParameter, TResult>(true, null!, version, result, value);
                    return new DataUnitResult<TParameter, TResult>(false, exception, version, default(TResult)!, value);
                }
                catch (Exception ex)
                {
                    var failure = new DataUnitProviderExecuteException(
                        $"Провайдер [{provider.ProviderDescription}] единицы данных [{DataUnitToken.Key}] завершился с исключением.", ex);
                    return new DataUnitResult<TParameter, TResult>(false, failure, version, default(TResult)!, value);
                }
            }
        }
    }
}
