using System;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Ошибка документопотока.
	/// </summary>
	[Serializable]
	public class DocumentFlowException : Exception
	{
		public DocumentFlowException(string message)
			: base(message)
		{
		}

		public DocumentFlowException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected DocumentFlowException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// Вложение не найдено (не запрашивалось, не зарегистрировано или не загружено).
	/// </summary>
	[Serializable]
	public class DocumentFlowAttachNotFoundException : DocumentFlowException
	{
		public DocumentFlowAttachNotFoundException(string message)
			: base(message)
		{
		}

		protected DocumentFlowAttachNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// Ошибка загрузки вложения.
	/// </summary>
	[Serializable]
	public class DocumentFlowDownloadAttachException : DocumentFlowException
	{
		public DocumentFlowDownloadAttachException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected DocumentFlowDownloadAttachException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// Ошибка инфраструктуры документопотока (например, не найден провайдер).
	/// </summary>
	[Serializable]
	public class DocumentFlowInfrastructureException : DocumentFlowException
	{
		public DocumentFlowInfrastructureException(string message)
			: base(message)
		{
		}

		protected DocumentFlowInfrastructureException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// Сохраняемые вложения конфликтуют с существующими.
	/// </summary>
	[Serializable]
	public class DocumentFlowAttachConflictException : DocumentFlowException
	{
		public DocumentFlowAttachConflictException(string message, AttachToken[] conflictAttachTokens)
			: base(message)
		{
			ConflictAttachTokens = conflictAttachTokens;
		}

		protected DocumentFlowAttachConflictException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Вложения, вызвавшие конфликт.
		/// </summary>
		public AttachToken[] ConflictAttachTokens { get; private set; }
	}
}
