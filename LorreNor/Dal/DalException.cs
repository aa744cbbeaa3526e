/*
 * Carries data-access errors, optionally with the identifier of the failing command. Constructors
 * that take a command build a default message from it, and the obsolete ReadOnlyDalObjectName
 * overloads forward its CommandId.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.Dal
{
	/// <summary>
	/// Ошибка уровня доступа к данным; если известна команда, хранит ее идентификатор.
	/// </summary>
	[Serializable]
	public class DalException : Exception
	{
		public DalException() {}

		public DalException(string message) : base(message) {}

		public DalException(string message, Exception innerException) : base(message, innerException) {}

		/// <summary>
		/// These are marked obsolete with error set, so code calling these overloads does not
		/// compile.
		/// </summary>
		[Obsolete("ReadOnlyDalObjectName устарел. Используйте DalCommandId.", true)]
		public DalException(ReadOnlyDalObjectName dalRObjectName) : this(dalRObjectName?.CommandId) {}

		[Obsolete("ReadOnlyDalObjectName устарел. Используйте DalCommandId.", true)]
		public DalException(ReadOnlyDalObjectName dalRObjectName, string message) : this(dalRObjectName?.CommandId, message) {}

		[Obsolete("ReadOnlyDalObjectName устарел. Используйте DalCommandId.", true)]
		public DalException(ReadOnlyDalObjectName dalRObjectName, Exception innerException) : this(dalRObjectName?.CommandId, innerException) {}

		/// <summary>
		/// The message is a fixed prefix plus the command's ToString and a period; a null commandId
		/// leaves only the prefix and the period.
		/// </summary>
		public DalException(DalCommandId commandId)
			: this(commandId, "Ошибка выполнения команды " + commandId + ".") {}

		public DalException(DalCommandId commandId, string message)
			: base(message)
		{
			this.CommandId = commandId;
		}

		/// <summary>
		/// Appends the inner exception's message after a colon; with a null innerException the text
		/// ends at the colon.
		/// </summary>
		public DalException(DalCommandId commandId, Exception innerException)
			: this(commandId, "Ошибка выполнения команды " + commandId + ": " + innerException?.Message, innerException) {}

		public DalException(DalCommandId commandId, string message, Exception innerException)
			: base(message, innerException)
		{
			this.CommandId = commandId;
		}

		/// <summary>
		/// CommandId is non-serialized and is not restored here, so a deserialized instance has a
		/// null CommandId.
		/// </summary>
		protected DalException(SerializationInfo info, StreamingContext context) : base(info, context) {}

		/// <summary>
		/// Команда, при выполнении которой возникла ошибка, или <see langword="null"/>.
		/// </summary>
		[field: NonSerialized]
		public DalCommandId CommandId { get; }
	}

	/// <summary>
	/// Устаревшее имя объекта БД команды; заменено <see cref="DalCommandId"/>.
	/// </summary>
	[Obsolete("ReadOnlyDalObjectName устарел. Используйте DalCommandId.", false)]
	public sealed class ReadOnlyDalObjectName
	{
		/// <summary>
		/// Null is rejected, so ToString can call CommandId without a check.
		/// </summary>
		public ReadOnlyDalObjectName(DalCommandId commandId)
		{
			this.CommandId = commandId ?? throw new ArgumentNullException(nameof(commandId));
		}

		public DalCommandId CommandId { get; }

		public override string ToString() => this.CommandId.ToString();
	}
}
