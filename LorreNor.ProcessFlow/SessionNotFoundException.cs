using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, которое выбрасывается при попытке обратиться к <see cref="ProcessSessionBase"/> с <see cref="Guid"/> идентификатором или
	/// числовым идентификатором <see cref="ulong"/> при работе с <see cref="IProcessFlowScriptContext"/> или <see cref="IProcessFlowComponentScriptContext"/>,
	/// когда экземпляр сессии не найден в источнике данных.
	/// </summary>
	[Serializable]
	public class SessionNotFoundException : InstanceNotFoundException
	{
		#region Fields

		/// <summary>
		/// Holds the unsigned key; the inherited instance key gets the same 64 bits cast to long.
		/// </summary>
		private readonly ulong sessionKey;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		public SessionNotFoundException()
		{
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="sessionKey">Ключ сессии.</param>
		public SessionNotFoundException(ulong sessionKey)
		{
			// Key-based constructors derive the Guid id from the key, so both forms of the
			// identity are set whichever one the caller has.
			this.sessionKey = sessionKey;
			HostSessionKey sk = new HostSessionKey(sessionKey);
			InstanceIdInternal = (Guid)sk.GetSessionId();
			// In an unchecked context this cast keeps the bits, so a key whose host id is
			// 0x80000000 or above reads back as a negative long.
			InstanceKeyInternal = (long)this.sessionKey;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="sessionId">Идентификатор сессии.</param>
		/// <param name="instanceName">Имя экземпляра <see cref="ProcessSessionBase"/>.</param>
		public SessionNotFoundException(Guid sessionId, string instanceName)
			: base(sessionId, instanceName, "Session")
		{
			HostSessionKey sk;
			// The parse result is not checked. A Guid that is not a session id leaves sk as Empty,
			// so SessionKey and the instance key become 0 while the Guid is still reported.
			HostSessionKey.TryParse(sessionId, out sk);
			sessionKey = (ulong)sk;
			InstanceKeyInternal = (long)sessionKey;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		public SessionNotFoundException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="sessionKey">Ключ сессии.</param>
		public SessionNotFoundException(string message, ulong sessionKey)
			: base(message)
		{
			this.sessionKey = sessionKey;
			HostSessionKey sk = new HostSessionKey(sessionKey);
			InstanceIdInternal = (Guid)sk.GetSessionId();
			InstanceKeyInternal = (long)this.sessionKey;
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="sessionId">Идентификатор сессии.</param>
		/// <param name="instanceName">Имя экземпляра <see cref="ProcessSessionBase"/>.</param>
		public SessionNotFoundException(string message, Guid sessionId, string instanceName)
			: base(message, sessionId, instanceName, "Session")
		{
			HostSessionKey sk;
			HostSessionKey.TryParse(sessionId, out sk);
			sessionKey = (ulong)sk;
			InstanceKeyInternal = (long)sessionKey;
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="sessionKey">Ключ сессии.</param>
		/// <param name="instanceName">Имя экземпляра <see cref="ProcessSessionBase"/>.</param>
		public SessionNotFoundException(string message, ulong sessionKey, string instanceName)
			: base(message, Guid.Empty, instanceName, "Session")
		{
			this.sessionKey = sessionKey;
			HostSessionKey sk = new HostSessionKey(sessionKey);
			// The base receives Guid.Empty because the id can only be derived from the key after
			// the base call; it is filled in here.
			InstanceIdInternal = (Guid)sk.GetSessionId();
			InstanceKeyInternal = (long)this.sessionKey;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		public SessionNotFoundException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="sessionId">Идентификатор сессии.</param>
		/// <param name="instanceName">Имя экземпляра <see cref="ProcessSessionBase"/>.</param>
		public SessionNotFoundException(string message, Exception inner, Guid sessionId, string instanceName)
			: base(message, inner, sessionId, instanceName, "Session")
		{
			HostSessionKey sk;
			HostSessionKey.TryParse(sessionId, out sk);
			sessionKey = (ulong)sk;
			InstanceKeyInternal = (long)sessionKey;
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="sessionKey">Ключ сессии.</param>
		/// <param name="instanceName">Имя экземпляра <see cref="ProcessSessionBase"/>.</param>
		public SessionNotFoundException(string message, Exception inner, ulong sessionKey, string instanceName)
			: base(message, inner, Guid.Empty, instanceName, "Session")
		{
			this.sessionKey = sessionKey;
			HostSessionKey sk = new HostSessionKey(sessionKey);
			InstanceIdInternal = (Guid)sk.GetSessionId();
			InstanceKeyInternal = (long)this.sessionKey;
		}

		/// <summary>
		/// Конструктор для сериализации.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected SessionNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// An unparsable value leaves the key at 0. An absent "SessionKey" entry makes
			// GetString throw SerializationException.
			UInt64.TryParse(info.GetString("SessionKey"), out sessionKey);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Ключ сессии.
		/// </summary>
		public virtual ulong SessionKey
		{
			get
			{
				return sessionKey;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Sets the <see cref="SerializationInfo"/> with information about the exception. 
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			base.GetObjectData(info, context);
			// The key is written as a decimal string under "SessionKey", the same name the
			// serialization constructor reads, so rename both together.
			info.AddValue("SessionKey", sessionKey.ToString(), typeof(String));
		}

		#endregion Methods
	}
}
