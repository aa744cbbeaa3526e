/*
 * Exception raised when an identifier's type does not match the one awaited. It carries the long
 * key and the awaited type byte, reads the current type from the key's low byte, and writes both
 * values into serialization data and reads them back.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет исключение неверного типа идентификтора подготоваливаемой или подготовленной тарификации
	/// </summary>
	[Serializable]
	public class InvalidKeyTypeException : Exception
	{
		/// <summary>
		/// Zero means no key was given, and Message then adds no detail line.
		/// </summary>
		private readonly long key;
		private readonly byte waitType;

		public InvalidKeyTypeException()
		{
		}

		public InvalidKeyTypeException(long key, byte waitType)
		{
			this.key = key;
			this.waitType = waitType;
		}

		public InvalidKeyTypeException(string message) : base(message)
		{
		}

		public InvalidKeyTypeException(string message, long key, byte waitType) : base(message)
		{
			this.key = key;
			this.waitType = waitType;
		}

		public InvalidKeyTypeException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public InvalidKeyTypeException(string message, Exception innerException, long key, byte waitType)
			: base(message, innerException)
		{
			this.key = key;
			this.waitType = waitType;
		}

		protected InvalidKeyTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// These names must match those written in GetObjectData, or deserialization cannot
			// find the entries.
			key = info.GetInt64("key");
			waitType = info.GetByte("waitType");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			base.GetObjectData(info, context);
			info.AddValue("key", key);
			info.AddValue("waitType", waitType);
		}

		public override string Message
		{
			get
			{
				var message = base.Message;
				// Only a nonzero key appends the line with the identifier, the current type and
				// the required type.
				if (key != 0)
				{
					var variance = String.Format("Идентификатор: {0}, текущий тип: {1}, требуемый тип: {2}", key, (byte)key, waitType);
					return message + Environment.NewLine + variance;
				}
				return message;
			}
		}

		public virtual long Key
		{
			get { return key; }
		}

		public virtual byte CurType
		{
			// The cast keeps the lowest 8 bits in C#'s default unchecked context, so a key of 300
			// reports current type 44 (300 - 256).
			get { return (byte)key; }
		}

		public virtual byte WaitType
		{
			get { return waitType; }
		}
	}
}
