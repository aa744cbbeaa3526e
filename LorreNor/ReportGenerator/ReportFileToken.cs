using System;
using System.Runtime.Serialization;
using LorreNor.GenericPlatform.Communication;

namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Токен, идентифицирующий объект <see cref="Stream"/> на сервере.
	/// </summary>
	[DataContract]
	public sealed class ReportFileToken
	{
		/// <summary>
		/// Тип потока, передаваемого клиенту.
		/// </summary>
		[DataMember]
		public string BlobType { get; internal set; }

		/// <summary>
		/// Секретный токен, позволяющий производить операции с отчетом на еервере.
		/// </summary>
		[DataMember]
		public RequestPublicToken RequestToken { get; internal set; }

		/// <summary>
		/// Уникальный идентификатор для передачи потока с сервера.
		/// </summary>
		[DataMember]
		public string ObjectId { get; internal set; }

		/// <summary>
		/// Дата создания потока с данными отчета.
		/// </summary>
		/// <remarks>
		/// В случаях использования хранимого на диске в качестве хранилища выходного
		/// потока может быть использовано в целях контроля времени выполнения операций.
		/// </remarks>
		[DataMember]
		public DateTime CreationDate { get; internal set; }
	}
}
