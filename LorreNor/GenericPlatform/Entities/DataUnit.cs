/*
 * Runs a data provider for a fixed parameter, caches its latest result and counts executions and
 * resets. The non-generic DataUnit exposes the public surface and forwards each call to internal
 * abstract members. DataUnit<TParameter, TResult> implements them: refresh and reset take one
 * lock, while the cached result is read through a volatile field without it. LazyDataUnit produces
 * only unsuccessful results, either for a failed parameter read or for a provider that is not
 * implemented. DataUnitParameter supplies the parameter as either a stored value or a delegate.
 * Metadata wraps a replaceable instance context, and its Create methods build the closed generic
 * metadata type from the context's parameter and result types.
 */
using LorreNor.Instrumentation;
using System;
using System.Reflection;
using System.Threading;

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Провайдер данных.
    /// </summary>
    public abstract class DataUnit
    {
        #region Конструкторы

        /// <summary>
        /// Конструктор.
        /// </summary>
        internal DataUnit()
        {
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Получает токен провайдера данных.
        /// </summary>
        public abstract DataUnitToken DataUnitToken { get; }

        /// <summary>
        /// Получает номер последнего исполнения.
        /// </summary>
        public int ExecuteVersion => GetExecuteVersionInternal();

        /// <summary>
        /// Получает признак наличия результата.
        /// </summary>
        public bool HasResult => GetHasResultInternal();

        #endregion

        #region Методы

        /// <summary>
        /// Повторно выполняет провайдер данных.
        /// </summary>
        /// <returns>Результат работы провайдера данных.</returns>
        public DataUnitResult RefreshResult()
        {
            // In the generic subclass this reaches PrivateRefreshResult, the same locked path the
            // typed RefreshResult uses. Callers holding either the base or the typed reference
            // therefore get the same behaviour.
            return RefreshResultInternal();
        }

        /// <summary>
        /// Сбрасывает результат.
        /// </summary>
        /// <returns>Предыдущая версия сброса.</returns>
        public int ResetResult()
        {
            // Returns the execution count that was stored at the previous reset, or 0 if the unit
            // has never been reset.
            return ResetResultInternal();
        }

        /// <summary>
        /// The generic implementation returns the cached result, or runs the provider first when
        /// nothing is cached.
        /// </summary>
        internal abstract DataUnitResult GetResultInternal();

        internal abstract int GetExecuteVersionInternal();

        internal abstract bool GetHasResultInternal();

        internal abstract DataUnitResult RefreshResultInternal();

        internal abstract int ResetResultInternal();

        #endregion
    }

    /// <summary>
    /// Типизированный провайдер данных.
    /// </summary>
    /// <typeparam name="TParameter">Тип параметра.</typeparam>
    /// <typeparam name="TResult">Тип результата.</typeparam>
    public abstract class DataUnit<TParameter, TResult> : DataUnit
    {
        #region Поля

        /// <summary>
        /// Serializes refresh and reset. This keeps the version increment, the provider call and
        /// the caching of its result as one step with respect to a reset.
        /// </summary>
        private readonly object syncObject;

        private readonly DataUnitProviderMetadata<TParameter, TResult> metadata;

        private readonly DataUnitParameter<TParameter> parameter;

        /// <summary>
        /// Counts provider invocations. It is incremented before each call, so the first run gets
        /// version 1, and a reset does not lower it.
        /// </summary>
        private int executeVersion;

        /// <summary>
        /// Holds the value executeVersion had at the latest reset. It is touched only by the
        /// exchange in ResetResultInternal.
        /// </summary>
        private int resetVersion;

        /// <summary>
        /// Volatile so that lock-free readers see the latest cached result. Null means the provider
        /// has not run yet or the result was reset.
        /// </summary>
        private volatile DataUnitResult<TParameter, TResult> dataUnitResult;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="metadata">Метаданные провайдера данных.</param>
        /// <param name="parameter">Параметр.</param>
        internal DataUnit(DataUnitProviderMetadata<TParameter, TResult> metadata, DataUnitParameter<TParameter> parameter)
        {
            this.metadata = metadata ?? throw new ArgumentNullException(nameof(metadata));
            this.parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
            syncObject = new object();
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Получает токен провайдера данных.
        /// </summary>
        public override DataUnitToken DataUnitToken => metadata.DataUnitToken;

        /// <summary>
        /// Получает результат работы провайдера данных.
        /// </summary>
        [RealtimeMonitoringIgnore]
        public DataUnitResult<TParameter, TResult> UnitResult => GetOrRefreshResult();

        #endregion

        #region Методы

        /// <summary>
        /// Повторно выполняет провайдер данных.
        /// </summary>
        /// <returns>Результат работы провайдера данных.</returns>
        public new DataUnitResult<TParameter, TResult> RefreshResult()
        {
            return PrivateRefreshResult();
        }

        /// <summary>
        /// Выполняет провайдер данных.
        /// </summary>
        /// <param name = "parameter">Параметр провайдера данных.</param>
        /// <param name = "version">Версия исполнения.</param>
        /// <returns>Результат работы провайдера данных.</returns>
        protected abstract DataUnitResult<TParameter, TResult> InvokeProvider(DataUnitParameter<TParameter> parameter, int version);

        /// <summary>
        /// Read outside the lock. Because the increment happens before InvokeProvider, this can
        /// already count a run whose result is not cached yet.
        /// </summary>
        internal override int GetExecuteVersionInternal()
        {
            return executeVersion;
        }

        internal override bool GetHasResultInternal()
        {
            // Stays true from a refresh until the next reset, including when the cached result is
            // unsuccessful.
            return dataUnitResult != null;
        }

        internal override DataUnitResult GetResultInternal()
        {
            return GetOrRefreshResult();
        }

        internal override DataUnitResult RefreshResultInternal()
        {
            return PrivateRefreshResult();
        }

        internal override int ResetResultInternal()
        {
            lock (syncObject)
            {
                // For example, after three refreshes with no earlier reset, resetVersion goes from
                // 0 to 3 and 0 is returned. Two more refreshes and another reset store 5 and
                // return 3.
                var previousResetVersion = Interlocked.Exchange(ref resetVersion, executeVersion);
                // Clearing the cache makes the next UnitResult read run the provider again.
                dataUnitResult = null;
                return previousResetVersion;
            }
        }

        private DataUnitResult<TParameter, TResult> GetOrRefreshResult()
        {
            // The field is read once. A cached result is returned without taking the lock.
            var result = dataUnitResult;
            // Each pass runs the provider under the lock. Two threads that both find no result
            // therefore each invoke it in turn and each get their own result with its own version.
            while (result == null)
            {
                result = RefreshResult();
            }
            return result;
        }

        private DataUnitResult<TParameter, TResult> PrivateRefreshResult()
        {
            lock (syncObject)
            {
                // The increment happens inside the lock, so the versions passed to InvokeProvider
                // rise strictly: 1, 2, 3 and so on.
                var version = Interlocked.Increment(ref executeVersion);
                // The provider runs while the lock is held, so a concurrent refresh or reset of
                // this unit waits until it finishes.
                var result = InvokeProvider(parameter, version);
                // Whatever the provider returns is cached, including unsuccessful results. A
                // failed run is not repeated until a reset or an explicit refresh.
                dataUnitResult = result;
                return result;
            }
        }

        #endregion
    }

    /// <summary>
    /// Провайдер данных, не реализованный ни одной прикладной системой.
    /// </summary>
    /// <typeparam name="TParameter">Тип параметра.</typeparam>
    /// <typeparam name="TResult">Тип результата.</typeparam>
    internal sealed class LazyDataUnit<TParameter, TResult> : DataUnit<TParameter, TResult>
    {
        #region Поля

        /// <summary>
        /// Логический уровень данных.
        /// </summary>
        private readonly DataUnitsEngine dataUnitsEngine;

        /// <summary>
        /// Метаданные провайдера.
        /// </summary>
        private readonly DataUnitProviderMetadata<TParameter, TResult> metadata;
        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="metadata">Метаданные провайдера данных.</param>
        /// <param name="parameter">Параметр.</param>
        public LazyDataUnit(DataUnitsEngine dataUnitsEngine, DataUnitProviderMetadata<TParameter, TResult> metadata, DataUnitParameter<TParameter> parameter)
            : base(metadata, parameter)
        {
            this.dataUnitsEngine = dataUnitsEngine;
            this.metadata = metadata;
        }

        #endregion

        #region Методы

        /// <summary>
        /// Выполняет провайдер данных.
        /// </summary>
        /// <param name="parameter">Параметр</param>
        /// <param name="version">Версия исполнения.</param>
        /// <returns>Результат работы провайдера данных.</returns>
        protected override DataUnitResult<TParameter,TResult> InvokeProvider(DataUnitParameter<TParameter> parameter, int version)
        {
            TParameter parameterValue;
            try
            {
                // For a delegate-backed parameter this call runs user code, so its exceptions are
                // caught rather than allowed to escape the refresh.
                parameterValue = parameter.GetParameter();
            }
            catch (Exception ex)
            {
                // The failure is not thrown. It is stored in an unsuccessful result, and reading
                // that result's Value later rethrows it.
                var exception = new DataUnitProviderExecuteException(
                    $"При получении параметра с типом: [{typeof(TParameter)}] для исполнения провайдера [{DataUnitToken.Key}] возникло исключение.",
                    ex);
                // No parameter value was obtained, so the default value is recorded as the
                // parameter.
                return new DataUnitResult<TParameter, TResult>(false, exception, version, default(TResult), default(TParameter));
            }
            // Reached once the parameter has been read. The result is unsuccessful and carries the
            // not-implemented exception along with the parameter value.
            var message = $"Провайдер с ключом: [{DataUnitToken.Key}] для получения данных с типом: [{typeof(TResult)}] по параметру с типом: [{typeof(TParameter)}] не зарегистрирован ни одной прикладной системой.";
            var notImplementedException = new DataUnitProviderNotImplementedException(message);
            return new DataUnitResult<TParameter, TResult>(false, notImplementedException, version, default(TResult), parameterValue);
        }

        #endregion
    }

    /// <summary>
    /// Factory for the two parameter forms: a stored value, or a delegate that is evaluated on
    /// demand.
    /// </summary>
    public abstract class DataUnitParameter
    {
        /// <summary>
        /// The value is captured once, and every execution sees that same value.
        /// </summary>
        public static DataUnitParameter<TParameter> Create<TParameter>(TParameter value)
        {
            return new Box<TParameter>(value);
        }

        /// <summary>
        /// A delegate argument binds to this overload, because Func&lt;TParameter&gt; is a more
        /// specific parameter type than a bare TParameter. The delegate is therefore not boxed as a
        /// value.
        /// </summary>
        public static DataUnitParameter<TParameter> Create<TParameter>(Func<TParameter> value)
        {
            return new Provider<TParameter>(value);
        }

        private class Box<TParameter> : DataUnitParameter<TParameter>
        {
            private readonly TParameter parameter;

            public Box(TParameter parameter)
            {
                this.parameter = parameter;
            }

            public override TParameter GetParameter()
            {
                return parameter;
            }
        }

        /// <summary>
        /// The delegate is called on every GetParameter, so each provider run sees the value
        /// current at that moment.
        /// </summary>
        private class Provider<TParameter> : DataUnitParameter<TParameter>
        {
            private readonly Func<TParameter> parameterProvider;

            public Provider(Func<TParameter> parameterProvider)
            {
                this.parameterProvider = parameterProvider;
            }

            public override TParameter GetParameter()
            {
                // Exceptions from the delegate propagate to the caller; LazyDataUnit turns them
                // into an unsuccessful result.
                return parameterProvider();
            }
        }
    }

    public abstract class DataUnitParameter<TParameter> : DataUnitParameter
    {
        public abstract TParameter GetParameter();
    }

    /// <summary>
    /// Holds the description of one provider instance, which is fixed at construction, plus a
    /// settable Owner that links back to the metadata using it.
    /// </summary>
    [Serializable]
    internal class DataUnitProviderInstanceContext
    {
        internal DataUnitProviderInstanceContext(DataUnitToken dataUnitToken, Type parameterType,
            Type resultType, string providerDescription, int instanceIndex, Exception error)
        {
            DataUnitToken = dataUnitToken;
            ParameterType = parameterType;
            ResultType = resultType;
            ProviderDescription = providerDescription;
            InstanceIndex = instanceIndex;
            Error = error;
        }
        /// <summary>
        /// Set by the metadata constructor and by ChangeContext. It is cleared when a metadata
        /// object switches to another context.
        /// </summary>
        public DataUnitProviderMetadata Owner { get; internal set; }

        public int InstanceIndex { get; }

        /// <summary>
        /// Получает токен провайдера данных.
        /// </summary>
        public DataUnitToken DataUnitToken { get; }

        public Type ParameterType { get; }
        public Type ResultType { get; }
        public string ProviderDescription { get; }

        /// <summary>
        /// Valid only when there is no error and the token is present and confirmed.
        /// </summary>
        public bool IsValid => Error == null && DataUnitToken != null && DataUnitToken.IsConfirmed;
        public Exception Error { get; }
        /// <summary>
        /// Copies everything except Owner, so the copy starts with no owner.
        /// </summary>
        public DataUnitProviderInstanceContext Clone()
        {
            return new DataUnitProviderInstanceContext(DataUnitToken, ParameterType, ResultType, ProviderDescription, InstanceIndex, Error);
        }

        /// <summary>
        /// The base version leaves the reference unchanged, so Refresh keeps the same context.
        /// </summary>
        public virtual void CheckAndUpgrade(ref DataUnitProviderInstanceContext context)
        {
            return;
        }
    }

    public abstract class DataUnitProviderMetadata
    {
        /// <summary>
        /// Volatile so that the delegating properties see a context swapped in by Refresh or
        /// ChangeContext.
        /// </summary>
        private volatile DataUnitProviderInstanceContext context;

        internal DataUnitProviderMetadata(DataUnitProviderInstanceContext context)
        {
            this.context = context ?? throw new ArgumentNullException(nameof(context));
            // Links the context back to the metadata that now uses it.
            context.Owner = this;
        }

        internal static DataUnitProviderMetadata Create(DataUnitProviderInstanceContext context)
        {
            // The closed type comes from the context. For example, a context with int and string
            // yields DataUnitProviderMetadata<int, string>.
            var type = typeof(DataUnitProviderMetadata<,>).MakeGenericType(new[]
    {
                             context.ParameterType,
                            context.ResultType
    });
            // NonPublic is needed because the target constructor is internal.
            var metadata = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { context }, null);
            return (DataUnitProviderMetadata)metadata;
        }

        internal static DataUnitProviderMetadata<TParameter> Create<TParameter>(DataUnitProviderInstanceContext context)
        {
            var type = typeof(DataUnitProviderMetadata<,>).MakeGenericType(new[]
    {
                             context.ParameterType,
                            context.ResultType
    });
            var metadata = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { context }, null);
            // The cast fails with InvalidCastException when TParameter differs from the context's
            // parameter type. For example, requesting long for an int context throws.
            return (DataUnitProviderMetadata<TParameter>)metadata;
        }

        internal static DataUnitProviderMetadata<TParameter, TResult> Create<TParameter, TResult>(DataUnitProviderInstanceContext context)
        {
            var type = typeof(DataUnitProviderMetadata<,>).MakeGenericType(new[]
    {
                             context.ParameterType,
                            context.ResultType
    });
            var metadata = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { context }, null);
            // The cast fails unless both TParameter and TResult match the context's types exactly.
            return (DataUnitProviderMetadata<TParameter, TResult>)metadata;
        }

        /// <summary>
		/// Получает токен провайдера данных.
		/// </summary>
		public DataUnitToken DataUnitToken => context.DataUnitToken;

        /// <summary>
        /// Тип параметра.
        /// </summary>
        public Type ParameterType => context.ParameterType;

        /// <summary>
        /// Тип результата.
        /// </summary>
        public Type ResultType => context.ResultType;

        /// <summary>
        /// These properties re-read the current context on every access, so their values follow any
        /// context swap.
        /// </summary>
        public int InstanceIndex => context.InstanceIndex;
        public string ProviderDescription => context.ProviderDescription;
        public bool IsValid => context.IsValid;
        public Exception Error => context.Error;
        internal DataUnitProviderInstanceContext CurrentContext => context;
        public void Refresh()
        {
            // CheckAndUpgrade may replace the reference it is given. The possibly new context is
            // then stored back in the field.
            var current = this.context;
            this.context.CheckAndUpgrade(ref current);
            this.context = current;
            return;
        }

        internal void ChangeContext(DataUnitProviderInstanceContext newContext)
        {
            // The outgoing context is detached from this metadata before the new one is attached.
            var contextToDelete = this.context;
            if (contextToDelete != null)
                contextToDelete.Owner = null;
            context = newContext ?? throw new ArgumentNullException(nameof(newContext));
            context.Owner = this;
            return;
        }
    }

    public abstract class DataUnitProviderMetadata<TParameter> : DataUnitProviderMetadata
    {
        internal DataUnitProviderMetadata(DataUnitProviderInstanceContext context) : base(context)
        {
            // Rejects a context whose parameter type differs from TParameter, so a mismatched
            // instance cannot be built.
            if (typeof(TParameter) != context.ParameterType)
                throw new ArgumentException("Контекст не соответствует метаданным в части типа параметра", nameof(context));
        }
    }
    
		/// <summary>
		/// Метаданные провайдера данных.
		/// </summary>
		/// <typeparam name="TParameter">Тип параметра провайдера данных.</typeparam>
		/// <typeparam name="TResult">Тип результата работы провайдера данных.</typeparam>
		public sealed class DataUnitProviderMetadata<TParameter, TResult> : DataUnitProviderMetadata<TParameter>
		{
		#region ---КОНСТРУКТОРЫ---

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name = "context">Контекст.</param>
		/// <exception cref = "ArgumentNullException"><paramref name = "context" /> является null.</exception>
		internal DataUnitProviderMetadata(DataUnitProviderInstanceContext context)
            :base(context)
        {
            if (typeof(TParameter) != context.ParameterType)
                throw new ArgumentException("Контекст не соответствует метаданным в части типа параметра", nameof(context));
            // The parameter check repeats the one in the base constructor. This check adds the
            // result type.
            if (typeof(TResult) != context.ResultType)
                throw new ArgumentException("Контекст не соответствует метаданным в части типа результата", nameof(context));
        }

        #endregion

    }
}
