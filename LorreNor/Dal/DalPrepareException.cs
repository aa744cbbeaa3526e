using System;
using System.Runtime.Serialization;

namespace LorreNor.Dal
{

	/// <summary>
	/// исключение, возникающее при возникновении ошибки на стадии подготовки выражения на сервере с сохранением стека, поднятого с сервера
	/// ВАЖНО: на сервер IDataAccessManager это исключение не попадает
	/// использовать для этой цели DalCommandOperationFailedException
	/// </summary>
	[Serializable]
	public class DalPrepareException : DalException
	{

		#region Constructors

		/// <summary>
		/// Parameterless constructor keeps the type creatable without a command id, for example by
		/// serializers or generic exception factories.
		/// </summary>
		public DalPrepareException() {}

        /// <summary>
        /// ReadOnlyDalObjectName устарел. Используйте DalCommandId.
        /// </summary>
        [Obsolete("ReadOnlyDalObjectName устарел. Используйте DalCommandId.", true)]
        public DalPrepareException(ReadOnlyDalObjectName dalRObjectName) : base(dalRObjectName) {}

        /// <summary>
        /// ReadOnlyDalObjectName устарел. Используйте DalCommandId.
        /// </summary>
        [Obsolete("ReadOnlyDalObjectName устарел. Используйте DalCommandId.", true)]
        public DalPrepareException(ReadOnlyDalObjectName dalRObjectName, string message) : base(dalRObjectName, message) {}

        /// <summary>
        /// ReadOnlyDalObjectName устарел. Используйте DalCommandId.
        /// </summary>
        [Obsolete("ReadOnlyDalObjectName устарел. Используйте DalCommandId.", true)]
        public DalPrepareException(ReadOnlyDalObjectName dalRObjectName, Exception innerException) : base(dalRObjectName, innerException) {} 

		#endregion

        #region Command Id Based
        /// <summary>
        /// Each command-id constructor only forwards to the matching DalException constructor, so
        /// the id and message handling stay identical across the exception hierarchy.
        /// </summary>
        public DalPrepareException(DalCommandId commandId): base(commandId)
        {
        }

        public DalPrepareException(DalCommandId commandId, string message): base(commandId, message)
        {
        }

        public DalPrepareException(DalCommandId commandId, Exception innerException): base(commandId, innerException)
        {
        }

        /// <summary>
        /// Passing the server error as innerException keeps its stack trace.
        /// </summary>
        public DalPrepareException(DalCommandId commandId, string message, Exception innerException): base(commandId, message, innerException)
        {
        }
        #endregion

        /// <summary>
        /// Deserialization constructor, needed because the type is [Serializable]; field
        /// restoration is left entirely to DalException, so any field added here must also be
        /// written and read back explicitly.
        /// </summary>
        protected DalPrepareException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}

}
