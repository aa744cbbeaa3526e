using System;
using LorreNor.Instrumentation;

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Результат выполнения провайдера данных.
    /// </summary>
    public abstract class DataUnitResult
    {
        #region КОНСТРУКТОРЫ

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="isSuccess">Признак успешного выполнения.</param>
        /// <param name="exception">Исключение, возникшее при выполнении.</param>
        /// <param name="version">Версия исполнения.</param>
        internal DataUnitResult(bool isSuccess, Exception exception, int version)
        {
            ExecuteTime = DateTime.UtcNow;
            IsSuccess = isSuccess;
            Exception = exception;
            Version = version;
        }

        #endregion

        #region СВОЙСТВА

        /// <summary>
        /// Время выполнения (UTC).
        /// </summary>
        public DateTime ExecuteTime { get; }

        /// <summary>
        /// Признак успешного выполнения.
        /// </summary>
        public bool IsSuccess { get; }

        /// <summary>
        /// Исключение, возникшее при выполнении.
        /// </summary>
        public Exception Exception { get; }

        /// <summary>
        /// Версия исполнения.
        /// </summary>
        public int Version { get; }

        #endregion

        #region МЕТОДЫ

        /// <summary>
        /// Получает результат провайдера данных.
        /// </summary>
        public object GetValue()
        {
            // Throws the stored exception if there is one, instead of returning a value.
            return GetObjectValueInternal();
        }

        /// <summary>
        /// Получает результат провайдера данных без выброса исключения.
        /// </summary>
        public object GetValueOrDefault()
        {
            // Never throws; after a failure it returns the stored value, which is normally
            // default.
            return GetObjectValueOrDefaultInternal();
        }

        /// <summary>
        /// Получает результат провайдера данных.
        /// </summary>
        internal abstract object GetObjectValueInternal();

        /// <summary>
        /// Получает значение без выброса исключения.
        /// </summary>
        internal abstract object GetObjectValueOrDefaultInternal();

        #endregion
    }

    /// <summary>
    /// Типизированный результат, полученный от провайдера данных.
    /// </summary>
    /// <typeparam name="TResult">Тип результата.</typeparam>
    public class DataUnitResult<TResult> : DataUnitResult
    {
        #region МЕТОДЫ

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="isSuccess">Признак успешного выполнения.</param>
        /// <param name="exception">Исключение, возникшее при выполнении.</param>
        /// <param name="version">Номер версии.</param>
        /// <param name="value">Результат выполнения провайдера данных.</param>
        internal DataUnitResult(bool isSuccess, Exception exception, int version, TResult value)
            : base(isSuccess, exception, version)
        {
            this.value = value;
        }

        #endregion

        #region СВОЙСТВА

        /// <summary>
        /// Получает результат, полученный от провайдера данных.
        /// </summary>
        /// <exception cref="Exception">Возникло при выполнении провайдера.</exception>
		[RealtimeMonitoringIgnore]
		public TResult Value => GetTypedValueInternal();

        /// <summary>
        /// Получает результат, полученный от провайдера данных, без выброса исключения в случае проблем.
        /// </summary>
		[RealtimeMonitoringIgnore]
		public TResult ValueOrDefault => GetTypedValueOrDefaultInternal();

        #endregion

        #region ВНУТРЕННИЕ

        internal override object GetObjectValueInternal()
        {
            // Rethrowing the stored exception object resets its stack trace to this point.
            if (Exception != null)
            {
                throw Exception;
            }
            return value;
        }

        /// <summary>
        /// Ignores Exception on purpose, so a failed result yields default(TResult).
        /// </summary>
        internal override object GetObjectValueOrDefaultInternal()
        {
            return value;
        }

        internal virtual TResult GetTypedValueInternal()
        {
            if (Exception != null)
            {
                throw Exception;
            }
            return value;
        }

        internal virtual TResult GetTypedValueOrDefaultInternal()
        {
            return value;
        }

        #endregion

        #region ПОЛЯ

        /// <summary>
        /// Результат выполнения провайдера данных.
        /// </summary>
        private readonly TResult value;

        #endregion
    }

    /// <summary>
    /// Типизированный результат, полученный от провайдера данных.
    /// </summary>
    /// <typeparam name="TParameter">Тип параметра.</typeparam>
    /// <typeparam name="TResult">Тип результата.</typeparam>
    public sealed class DataUnitResult<TParameter, TResult> : DataUnitResult<TResult>
    {
        #region МЕТОДЫ

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="isSuccess">Признак успешного выполнения.</param>
        /// <param name="exception">Исключение, возникшее при выполнении.</param>
        /// <param name="version">Номер версии.</param>
        /// <param name="value">Результат выполнения провайдера данных.</param>
        /// <param name="parameter">Параметр.</param>
        internal DataUnitResult(bool isSuccess, Exception exception, int version, TResult value, TParameter parameter)
            : base(isSuccess, exception, version, value)
        {
            Parameter = parameter;
        }

        #endregion

        #region СВОЙСТВА

        /// <summary>
        /// Параметр.
        /// </summary>
        internal TParameter Parameter { get; }

        #endregion
    }
}
