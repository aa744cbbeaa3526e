/*
 * Carries a CatalogErrorCode alongside the message and keeps it through binary serialization under
 * the ErrorCode entry. It also supplies a default text for each code, which the constructors and
 * callers such as CatalogAddress.Parse reuse.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Исключение операций логического каталога с кодом ошибки <see cref="CatalogErrorCode"/>.
	/// </summary>
	[Serializable]
	public class CatalogException : Exception
	{
		/// <summary>
		/// Uses the default text for the code as the message.
		/// </summary>
		public CatalogException(CatalogErrorCode errorCode)
			: this(errorCode, GetDefaultErrorCodeMessage(errorCode))
		{
		}

		/// <summary>
		/// A message given without a code gets CatalogErrorCode.Undefined.
		/// </summary>
		public CatalogException(string message)
			: this(CatalogErrorCode.Undefined, message)
		{
		}

		public CatalogException(CatalogErrorCode errorCode, string message)
			: base(message)
		{
			this.ErrorCode = errorCode;
		}

		public CatalogException(CatalogErrorCode errorCode, string message, Exception innerException)
			: base(message, innerException)
		{
			this.ErrorCode = errorCode;
		}

		protected CatalogException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Reads back the integer written by GetObjectData; both must use the same entry name.
			this.ErrorCode = (CatalogErrorCode)info.GetInt32(nameof(ErrorCode));
		}

		/// <summary>
		/// Код ошибки.
		/// </summary>
		public CatalogErrorCode ErrorCode { get; }

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// Stores the code as an int so the serialization constructor can cast it back.
			info.AddValue(nameof(ErrorCode), (int)this.ErrorCode);
		}

		/// <summary>
		/// Возвращает текст по умолчанию для кода ошибки.
		/// </summary>
		public static string GetDefaultErrorCodeMessage(CatalogErrorCode errorCode)
		{
			// Any code without its own case, including Undefined, gets the generic unknown-error
			// text.
			switch (errorCode)
			{
				case CatalogErrorCode.InvalidScheme:
					return "Адрес задан некорректно: неподдерживаемая схема.";
				case CatalogErrorCode.RelativeAddressNotSupported:
					return "Адрес задан некорректно: относительные адреса не поддерживаются.";
				case CatalogErrorCode.EntireAddressNotSupported:
					return "Адрес задан некорректно: запрос на совокупность каталогов не поддерживается.";
				case CatalogErrorCode.LocalAddressNotSupported:
					return "Адрес задан некорректно: запрос на текущий каталог не поддерживается.";
				case CatalogErrorCode.InvalidAddress:
					return "Адрес задан некорректно.";
				case CatalogErrorCode.InvalidRequest:
					return "В адресе присутствуют излишние элементы.";
				case CatalogErrorCode.FailedResult:
					return "Поиск в каталоге не завершен.";
				case CatalogErrorCode.NoResults:
					return "Запрашиваемый элемент каталога не найден.";
				case CatalogErrorCode.MultipleResults:
					return "Запрашиваемый элемент каталога не уникален.";
				case CatalogErrorCode.CatalogInfrastructureError:
					return "Ошибка инфраструктуры каталога.";
				case CatalogErrorCode.CatalogRequestFailed:
					return "Запрос к каталогу выполнен с ошибкой.";
				default:
					return "Неизвестная ошибка каталога.";
			}
		}
	}
}
