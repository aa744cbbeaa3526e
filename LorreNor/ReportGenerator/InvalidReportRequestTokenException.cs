using System;
using System.Runtime.Serialization;

namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Описатель (токен) заявки на отчет задан неверно или не может быть преобразован.
	/// </summary>
	[Serializable]
	public class InvalidReportRequestTokenException : Exception
	{
		public InvalidReportRequestTokenException(string message)
			: base(message)
		{
		}

		protected InvalidReportRequestTokenException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
