using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform.Entities
{
    /// <summary>
    /// Static entry point. Every overload delegates to the single shared engine created by the
    /// static constructor.
    /// </summary>
    [Serializable]
    public abstract class DataUnits
    {
        static DataUnits()
        {
            Engine = new DataUnitsEngine();
        }

        internal static DataUnitsEngine Engine { get; }

        #region ---РАБОТА С МЕТАДАННЫМИ---

        /// <summary>
		/// Получает метаданные провайдеров данных.
		/// </summary>
		/// <param name = "dataUnitKey">Ключ провайдера данных.</param>
		/// <returns>Метаданные провайдеров, удовлетворяющие заданным условиям.</returns>
		/// <exception cref = "ArgumentNullException"><paramref name = "dataUnitKey" /> является null.</exception>
		public static IEnumerable<DataUnitProviderMetadata> GetProviderMetadata(string dataUnitKey)
        {
            // The key is wrapped in a token; a null key leads to ArgumentNullException, as the
            // documented exception states.
            DataUnitToken tocken = new DataUnitToken(dataUnitKey);
            return Engine.SelectProviders(tocken);
        }

        /// <summary>
		/// Получает метаданные провайдеров данных.
		/// </summary>
		/// <typeparam name = "TParameter">Тип параметра.</typeparam>
		/// <param name = "dataUnitKey">Ключ провайдера данных.</param>
		/// <returns>Метаданные провайдеров, удовлетворяющие заданным условиям.</returns>
		/// <exception cref = "ArgumentNullException"><paramref name = "dataUnitKey" /> является null.</exception>
		public static IEnumerable<DataUnitProviderMetadata<TParameter>> GetProviderMetadata<TParameter>(string dataUnitKey)
        {
            DataUnitToken tocken = new DataUnitToken(dataUnitKey);
            return Engine.SelectProviders<TParameter>(tocken);
        }

        /// <summary>
		/// Получает метаданные провайдера данных.
		/// </summary>
		/// <typeparam name = "TParameter">Тип параметра.</typeparam>
		/// <typeparam name = "TResult">Тип результата.</typeparam>
		/// <param name = "dataUnitKey">Ключ провайдера данных.</param>
		/// <returns>Метаданные провайдера данных.</returns>
		/// <exception cref = "ArgumentNullException"><paramref name = "dataUnitKey" /> является null.</exception>
		public static DataUnitProviderMetadata<TParameter, TResult> GetProviderMetadata<TParameter, TResult>(string dataUnitKey)
        {
            DataUnitToken tocken = new DataUnitToken(dataUnitKey);
            return Engine.GetProviderMetadata<TParameter, TResult>(tocken);
        }

        #endregion

        #region ---РАБОТА С ПРОВАЙДЕРАМИ ДАННЫХ---

        /// <summary>
        /// Получает провайдер данных.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра исполнения.</typeparam>
        /// <typeparam name="TResult">Тип результата работы.</typeparam>
        /// <param name="dataUnitKey">Ключ провайдера данных.</param>
        /// <param name="parameter">Параметр провайдера данных.</param>
        /// <returns>Провайдер данных.</returns>
        public static DataUnit<TParameter, TResult> GetDataUnit<TParameter, TResult>(string dataUnitKey, DataUnitParameter<TParameter> parameter)
        {
            DataUnitToken tocken = new DataUnitToken(dataUnitKey);
            return Engine.GetDataUnit<TParameter, TResult>(tocken, parameter);
        }

        /// <summary>
        /// Получает провайдер данных.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра исполнения.</typeparam>
        /// <typeparam name="TResult">Тип результата работы.</typeparam>
        /// <param name="dataUnitToken">Токен.</param>
        /// <param name="parameter">Параметр провайдера данных.</param>
        /// <returns>Провайдер данных.</returns>
        public static DataUnit<TParameter, TResult> GetDataUnit<TParameter, TResult>(DataUnitToken dataUnitToken, DataUnitParameter<TParameter> parameter)
        {
            // Token and metadata overloads check for null here, while key overloads depend on the
            // token constructor instead.
            if (dataUnitToken == null)
                throw new ArgumentNullException(nameof(dataUnitToken));
            return Engine.GetDataUnit<TParameter, TResult>(dataUnitToken, parameter);
        }

        /// <summary>
        /// Получает провайдер данных.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра исполнения.</typeparam>
        /// <typeparam name="TResult">Тип результата работы.</typeparam>
        /// <param name="metadata">Метаданные.</param>
        /// <param name="parameter">Параметр провайдера данных.</param>
        /// <returns>Провайдер данных.</returns>
        public static DataUnit<TParameter, TResult> GetDataUnit<TParameter, TResult>(DataUnitProviderMetadata<TParameter, TResult> metadata, DataUnitParameter<TParameter> parameter)
        {
            if (metadata == null)
                throw new ArgumentNullException(nameof(metadata));
            return Engine.GetDataUnit<TParameter, TResult>(metadata, parameter);
        }

        /// <summary>
        /// Получает провайдер данных.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра провайдера данных.</typeparam>
        /// <typeparam name="TResult">Тип результата провайдера данных.</typeparam>
        /// <param name="dataUnitKey">Ключ провайдера данных.</param>
        /// <param name="parameter">Параметр провайдера данных.</param>
        /// <returns>Провайдер данных.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="dataUnitKey"/> является null.</exception>
        /// <exception cref="DataUnitProviderDuplicationException">Провайдер с заданным ключом зарегистрирован в нескольких приложениях, реализуется этим приложением.</exception>
        /// <exception cref="DataUnitProviderUnhandledDuplicationException">Провайдер с заданным ключом зарегистрирован в нескольких приложениях, не реализуется данным приложением.</exception>
        public static DataUnit<TParameter, TResult> GetDataUnit<TParameter, TResult>(string dataUnitKey, TParameter parameter)
        {
            DataUnitToken tocken = new DataUnitToken(dataUnitKey);
            // The value is boxed once, so repeated refreshes reuse the same parameter.
            return Engine.GetDataUnit<TParameter, TResult>(tocken, DataUnitParameter.Create(parameter));
        }

        /// <summary>
        /// Получает провайдер данных.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра провайдера данных.</typeparam>
        /// <typeparam name="TResult">Тип результата провайдера данных.</typeparam>
        /// <param name="dataUnitToken">Токен провайдера данных.</param>
        /// <param name="parameter">Параметр провайдера данных.</param>
        /// <returns>Провайдер данных.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="dataUnitToken"/> является null.</exception>
        /// <exception cref="DataUnitProviderDuplicationException">Провайдер с заданным ключом зарегистрирован в нескольких приложениях, реализуется этим приложением.</exception>
        /// <exception cref="DataUnitProviderUnhandledDuplicationException">Провайдер с заданным ключом зарегистрирован в нескольких приложениях, не реализуется данным приложением.</exception>
        public static DataUnit<TParameter, TResult> GetDataUnit<TParameter, TResult>(DataUnitToken dataUnitToken, TParameter parameter)
        {
            if (dataUnitToken == null)
                throw new ArgumentNullException(nameof(dataUnitToken));
            return Engine.GetDataUnit<TParameter, TResult>(dataUnitToken, DataUnitParameter.Create(parameter));
        }

        /// <summary>
        /// Получает провайдер данных.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра провайдера данных.</typeparam>
        /// <typeparam name="TResult">Тип результата провайдера данных.</typeparam>
        /// <param name="metadata">Метаданные провайдера данных.</param>
        /// <param name="parameter">Параметр провайдера данных.</param>
        /// <returns>Провайдер данных.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="metadata"/> является null.</exception>
        public static DataUnit<TParameter, TResult> GetDataUnit<TParameter, TResult>(DataUnitProviderMetadata<TParameter, TResult> metadata, TParameter parameter)
        {
            if (metadata == null)
                throw new ArgumentNullException(nameof(metadata));
            return Engine.GetDataUnit<TParameter, TResult>(metadata, DataUnitParameter.Create(parameter));
        }

        /// <summary>
        /// Получает провайдер данных.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра провайдера данных.</typeparam>
        /// <typeparam name="TResult">Тип результата провайдера данных.</typeparam>
        /// <param name="dataUnitKey">Ключ провайдера данных.</param>
        /// <param name="parameter">Параметр провайдера данных.</param>
        /// <returns>Провайдер данных.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="dataUnitKey"/> является null.</exception>
        /// <exception cref="DataUnitProviderDuplicationException">Провайдер с заданным ключом зарегистрирован в нескольких приложениях, реализуется этим приложением.</exception>
        /// <exception cref="DataUnitProviderUnhandledDuplicationException">Провайдер с заданным ключом зарегистрирован в нескольких приложениях, не реализуется данным приложением.</exception>
        public static DataUnit<TParameter, TResult> GetDataUnit<TParameter, TResult>(string dataUnitKey, Func<TParameter> parameter)
        {
            DataUnitToken tocken = new DataUnitToken(dataUnitKey);
            // The delegate is stored, not invoked; it runs on each execution, and its exceptions
            // become failed results for unregistered providers.
            return Engine.GetDataUnit<TParameter, TResult>(tocken, DataUnitParameter.Create(parameter));
        }

        /// <summary>
        /// Получает провайдер данных.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра провайдера данных.</typeparam>
        /// <typeparam name="TResult">Тип результата провайдера данных.</typeparam>
        /// <param name="dataUnitToken">Токен провайдера данных.</param>
        /// <param name="parameter">Параметр провайдера данных.</param>
        /// <returns>Провайдер данных.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="dataUnitToken"/> является null.</exception>
        /// <exception cref="DataUnitProviderDuplicationException">Провайдер с заданным ключом зарегистрирован в нескольких приложениях, реализуется этим приложением.</exception>
        /// <exception cref="DataUnitProviderUnhandledDuplicationException">Провайдер с заданным ключом зарегистрирован в нескольких приложениях, не реализуется данным приложением.</exception>
        public static DataUnit<TParameter, TResult> GetDataUnit<TParameter, TResult>(DataUnitToken dataUnitToken, Func<TParameter> parameter)
        {
            if (dataUnitToken == null)
                throw new ArgumentNullException(nameof(dataUnitToken));
            return Engine.GetDataUnit<TParameter, TResult>(dataUnitToken, DataUnitParameter.Create(parameter));
        }

        /// <summary>
        /// Получает провайдер данных.
        /// </summary>
        /// <typeparam name="TParameter">Тип параметра провайдера данных.</typeparam>
        /// <typeparam name="TResult">Тип результата провайдера данных.</typeparam>
        /// <param name="metadata">Метаданные провайдера данных.</param>
        /// <param name="parameter">Параметр провайдера данных.</param>
        /// <returns>Провайдер данных.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="metadata"/> является null.</exception>
        public static DataUnit<TParameter, TResult> GetDataUnit<TParameter, TResult>(DataUnitProviderMetadata<TParameter, TResult> metadata, Func<TParameter> parameter)
        {
            if (metadata == null)
                throw new ArgumentNullException(nameof(metadata));
            return Engine.GetDataUnit<TParameter, TResult>(metadata, DataUnitParameter.Create(parameter));
        }
        #endregion
    }
}
