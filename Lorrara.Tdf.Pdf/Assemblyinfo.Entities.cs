/*
 * Two data-unit providers, registered under one shared key, look up paper-document information by
 * record number, given either directly or wrapped in a value type. Both metadata properties pass
 * that key to GetProviderMetadata, and the attribute on each private method registers it under the
 * same key; the two overloads differ only in input type. Each provider gets the communication
 * service from the environment, creates the paper-info service per call and reports through out
 * parameters instead of throwing: true with a result and a null exception, or false with a null
 * result and an exception.
 */
using System;
using LorreNor.GenericPlatform;
using LorreNor.GenericPlatform.Entities;
using LorreNor.Utils;
using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf
{
	/// <summary>
	/// Свойства, методы доступа к объектам метаданных ...
	/// </summary>
	[DataUnitsImplementation]
	public sealed class PdfDataUnits : DataUnits
	{
		private const string NamespaceKey = "Lorrara.Tdf.Pdf.";
		/// <summary>
		/// The two metadata getters and both provider attributes all use this key, so a change here
		/// affects all four together.
		/// </summary>
		private const string PaperDocumentDataUnitKey = NamespaceKey + "PaperDocumentDataUnitProvider";

		/// <summary>
		/// Получить описание метаданных для поставщика выдачи сведений о 
		/// документе на бумажном носитель по учётному номеру.
		/// </summary>
		public static DataUnitProviderMetadata<DocumentRecordNumber, TdfPaperDocumentInfo> 
			DocumentRecordNumber2PaperDocument
		{
			get
			{
				return GetProviderMetadata<DocumentRecordNumber, TdfPaperDocumentInfo>(
					PaperDocumentDataUnitKey);
			}
		}

		/// <summary>
		/// Получить описание метаданных для поставщика выдачи сведений о 
		/// документе на бумажном носитель по значению типа учётного номера.
		/// </summary>
		public static DataUnitProviderMetadata<DocumentRecordNumberValueType, TdfPaperDocumentInfo>
			DocumentRecordNumberValue2PaperDocument
		{
			get
			{
				return GetProviderMetadata<DocumentRecordNumberValueType, TdfPaperDocumentInfo>(
					PaperDocumentDataUnitKey);
			}
		}

        /// <summary>
        /// Поставщик для выдачи сведений о документе на бумажном носителе по учётному номеру.
        /// </summary>
        [DataUnitsProviderAttribute(PaperDocumentDataUnitKey)]
        private bool TryGetPaperDocumentContent(
            DataUnitsEnvironment environment,
            DocumentRecordNumber recordNumber,
            out TdfPaperDocumentInfo result, out Exception exception)
        {
            // A null number fails at once with false, without creating or calling the service.
            if (recordNumber == null)
            {
                exception = new ArgumentNullException("recordNumber");
                result = null;
                return false;
            }

            try
            {
                // The service is created anew on every call, and a failure while resolving or
                // creating it is caught below just like a failure of the lookup itself.
                ITdfPaperInfoService tdfPaperInfoService = environment
                    .GetServiceCollection()
                    .Get<IGenericCommunicationService>()
                    .Create<ITdfPaperInfoService>();

                result = tdfPaperInfoService.GetPaperDocumentInfo(recordNumber);

                exception = null;
                return true;
            }
            catch (Exception ex)
            {
                // The caught exception is kept as the inner exception, and the message names the
                // requested record number.
                exception = new InvalidOperationException(
                    "Не удалось получить сведения о документе " + recordNumber.RecordNumber + 
                    " на бумажном носителе", ex);
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Поставщик для выдачи сведений о документе на бумажном носителе по значению типа учётного номера.
        /// </summary>
        [DataUnitsProviderAttribute(PaperDocumentDataUnitKey)]
        private bool TryGetPaperDocumentContent(
            DataUnitsEnvironment environment,
            DocumentRecordNumberValueType recordNumberValue,
            out TdfPaperDocumentInfo result, out Exception exception)
        {
            // A wrapper whose TypedValue is null is treated the same as a null wrapper and
            // reported under the same parameter name.
            if (recordNumberValue == null || recordNumberValue.TypedValue == null)
            {
                exception = new ArgumentNullException("recordNumberValue");
                result = null;
                return false;
            }

            try
            {
                ITdfPaperInfoService tdfPaperInfoService = environment
                    .GetServiceCollection()
                    .Get<IGenericCommunicationService>()
                    .Create<ITdfPaperInfoService>();

                // Unwrapping leads to the same service call as the other overload, so both give
                // the same information for the same number.
                result = tdfPaperInfoService.GetPaperDocumentInfo(recordNumberValue.TypedValue);

                exception = null;
                return true;
            }
            catch (Exception ex)
            {
                // TypedValue was checked to be non-null above, so the message can read its
                // RecordNumber here.
                exception = new InvalidOperationException(
                    "Не удалось получить сведения о документе " + recordNumberValue.TypedValue.RecordNumber +
                    " на бумажном носителе", ex);
                result = null;
                return false;
            }
        }

	}
}
