/*
 * Exception for an identifier whose type prefix is not the one required, holding the Guid, its
 * current type byte and the expected type byte. Constructors either take the current type directly
 * or obtain it by converting the Guid to Puid and reading TypeId. Message appends a detail line
 * only for a non-empty id. Serialization carries the id as a string and both types as bytes.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при обнаружении в свойстве или аргументе неверного типа (префикса) идентификатора.
	/// </summary>
	[Serializable]
	public class InvalidIdentifierTypeException : Exception
	{
		#region PrivateMembers

		private readonly Guid id;

		private readonly byte curType;

		private readonly byte waitType;

		#endregion

		#region Ctors

		public InvalidIdentifierTypeException() { }

        public InvalidIdentifierTypeException(Guid id, byte waitType)
		{
			this.id = id;
			// The current type is read from the id itself through the Puid conversion, so the
			// caller passes only the expected type.
			curType = ((Puid)id).TypeId;
			this.waitType = waitType;
		}

        public InvalidIdentifierTypeException(Guid id, byte curType, byte waitType)
		{
			this.id = id;
			// Taken as given, with no check against the type inside id.
			this.curType = curType;
			this.waitType = waitType;
		}

		public InvalidIdentifierTypeException(string message)
			: base(message)
		{
		}

        public InvalidIdentifierTypeException(string message, Guid id, byte waitType)
		    : base(message)
		{
			this.id = id;
			curType = ((Puid)id).TypeId;
			this.waitType = waitType;
		}

        public InvalidIdentifierTypeException(string message, Guid id, byte curType, byte waitType)
		    : base(message)
		{
			this.id = id;
			this.curType = curType;
			this.waitType = waitType;
		}

		public InvalidIdentifierTypeException(string message, Exception innerException) : base(message, innerException) { }

        public InvalidIdentifierTypeException(string message, Exception innerException, Guid id, byte waitType) : base(message, innerException)
		{
			this.id = id;
			curType = ((Puid)id).TypeId;
			this.waitType = waitType;
		}

        public InvalidIdentifierTypeException(string message, Exception innerException, Guid id, byte curType, byte waitType) : base(message, innerException)
		{
			this.id = id;
			this.curType = curType;
			this.waitType = waitType;
		}

        protected InvalidIdentifierTypeException(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
            // The id travels as text; unparsable input leaves Guid.Empty, which Message treats as
            // no details.
            Guid.TryParse(info.GetString("id"), out id);
            curType = info.GetByte("curType");
			waitType = info.GetByte("waitType");
		}

		#endregion

		#region PublicMethods

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			base.GetObjectData(info, context);
			info.AddValue("id", id.ToString(), typeof(string));
			info.AddValue("curType", curType, typeof(byte));
			info.AddValue("waitType", waitType, typeof(byte));
		}

		#region Public Properties

		public override string Message
		{
			get
			{
				var baseMessage = base.Message;
				// Guid.Empty suppresses the detail line even when the type bytes are set. For
				// example, a non-empty id with current type 3 and required type 7 appends one line
				// listing the id, 3 and 7.
				if (id != Guid.Empty)
				{
					var newMessage = string.Format("Идентификатор: {0}, текущий тип: {1}, требуемый тип: {2}", id, curType, waitType);
					return baseMessage + Environment.NewLine + newMessage;
				}
				return baseMessage;
			}
		}

		public virtual Guid Id { get { return id; } }

		public virtual byte CurType { get { return curType; } }

		public virtual byte WaitType { get { return waitType; } }

		#endregion

		#endregion
	}


}
