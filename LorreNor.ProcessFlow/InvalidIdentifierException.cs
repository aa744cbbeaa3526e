/*
 * Exception for an identifier with a malformed value, holding a long key, a Guid kept as its
 * 16-byte array, and an expected type byte. The current type is not stored: both Message and
 * CurType take it as the low byte of the key. Serialization writes the key, the expected type and
 * the raw pid bytes, and the protected constructor reads the same three back.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при обнаружении в свойстве или аргументе неверного по формату идентификатора.
	/// </summary>
	[Serializable]
	public class InvalidIdentifierException : Exception
	{
		#region PrivateMembers

		private readonly long key;

		/// <summary>
		/// Holds the output of Guid.ToByteArray; Pid rebuilds a Guid from it on each read.
		/// </summary>
		private readonly byte[] pid = new byte[16];

		private readonly byte waitType;

		#endregion

		#region Ctors

		public InvalidIdentifierException() { }

		public InvalidIdentifierException(long key, Guid pid, byte waitType)
		{
			this.key = key;
			this.pid = pid.ToByteArray();
			this.waitType = waitType;
		}

		public InvalidIdentifierException(string message)
		    : base(message)
		{
		}

		public InvalidIdentifierException(string message, long key, Guid pid, byte waitType)
		    : base(message)
		{
			this.key = key;
			this.pid = pid.ToByteArray();
			this.waitType = waitType;
		}

		public InvalidIdentifierException(string message, Exception innerException) : base(message, innerException) { }

        public InvalidIdentifierException(string message, Exception innerException, long key, Guid pid, byte waitType) : base(message, innerException)
		{
			this.key = key;
			this.pid = pid.ToByteArray();
			this.waitType = waitType;
		}

		protected InvalidIdentifierException(SerializationInfo info, StreamingContext context): 
			base(info, context) 
		{
		    key = info.GetInt64("key");
		    pid = (byte[]) info.GetValue("pid", typeof (byte[]));
		    waitType = info.GetByte("waitType");
        }

		#endregion

		#region PublicMethods

		#region Public Properties

		public override string Message
		{
			get
			{
				// A blank base message is replaced by a fixed prefix instead of being joined to
				// one.
				var baseMessage = base.Message;
				if (!string.IsNullOrWhiteSpace(baseMessage))
					baseMessage += " для идентификатора: ";
				else
					baseMessage = "Идентификатор: ";
				// Example: key 0x105 with waitType 2 reports current type 5, since (byte)key keeps
				// only the low 8 bits, and expected type 2.
				return baseMessage + "[" + key + " + " + this.Pid + "] тип: " + (byte) key + ". Ожидаемый тип: " + waitType + ".";
			}
		}

		public virtual long Key { get { return key; } }

		public virtual Guid Pid { get { return new Guid(pid); } }

		public virtual byte CurType { get { return (byte) key; } }

		public virtual byte WaitType { get { return waitType; } }

		#endregion

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			base.GetObjectData(info, context);

			info.AddValue("key", key, typeof(long));
			info.AddValue("waitType", waitType, typeof(byte));
			info.AddValue("pid", pid, typeof(byte[]));

		}
		#endregion
	}
}
