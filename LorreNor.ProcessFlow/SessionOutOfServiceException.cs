using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, которое выбрасывается при попытке обращения к <see cref="ISessionEntity"/> с <see cref="Guid"/> идентификатором или
	/// числовым идентификатором <see cref="ulong"/>, когда он в периоде полного отсутствия сервисов (нет ни <see cref="IProcessFlowService"/>,
	/// ни <see cref="IProcessFlowStorageAccessComponent"/>).
	/// </summary>
	[Serializable]
	public class SessionOutOfServiceException : OutOfServiceException
	{
		#region Fields

		/// <summary>
		/// Both parts are kept and serialized by this class itself, next to whatever the base
		/// holds.
		/// </summary>
		private readonly Guid sessionId;
		private readonly ulong sessionKey;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		public SessionOutOfServiceException()
		{
			sessionId = Guid.Empty;
			sessionKey = 0;
		}
		
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="sessionId">Идентификатор сессии.</param>
		public SessionOutOfServiceException(Guid sessionId)
		{
			this.sessionId = sessionId;
			HostSessionKey sk;
			// If the Guid is not a session id, TryParse yields Empty, so the key stays 0 while the
			// Guid is kept as given.
			HostSessionKey.TryParse(sessionId, out sk);
			sessionKey = (ulong)sk;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="sessionKey">Ключ сессии.</param>
		public SessionOutOfServiceException(ulong sessionKey)
		{
			// The id is rebuilt from the key and carries only the host id and session number taken
			// from it.
			HostSessionKey sk = new HostSessionKey(sessionKey);
			sessionId = (Guid)sk.GetSessionId();
			this.sessionKey = sessionKey;
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		public SessionOutOfServiceException(String message)
			: base(message)
		{
			sessionId = Guid.Empty;
			sessionKey = 0;
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="sessionId">Идентификатор сессии.</param>
		public SessionOutOfServiceException(String message, Guid sessionId)
			: base(message)
		{
			this.sessionId = sessionId;
			HostSessionKey sk;
			HostSessionKey.TryParse(sessionId, out sk);
			sessionKey = (ulong)sk;
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="sessionKey">Ключ сессии.</param>
		public SessionOutOfServiceException(String message, ulong sessionKey)
			: base(message)
		{
			HostSessionKey sk = new HostSessionKey(sessionKey);
			sessionId = (Guid)sk.GetSessionId();
			this.sessionKey = sessionKey;
		}

		/// <summary>
		/// Конструктор с сообщением и внутренним исключением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		public SessionOutOfServiceException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Конструктор с сообщением и внутренним исключением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="sessionId">Идентификатор сессии.</param>
		public SessionOutOfServiceException(string message, Exception inner, Guid sessionId)
			: base(message, inner)
		{
			this.sessionId = sessionId;
			HostSessionKey sk;
			HostSessionKey.TryParse(sessionId, out sk);
			sessionKey = (ulong)sk;
		}

		/// <summary>
		/// Конструктор с сообщением и внутренним исключением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="sessionKey">Ключ сессии.</param>
		public SessionOutOfServiceException(string message, Exception inner, ulong sessionKey)
			: base(message, inner)
		{
			HostSessionKey sk = new HostSessionKey(sessionKey);
			sessionId = (Guid)sk.GetSessionId();
			this.sessionKey = sessionKey;
		}

		/// <summary>
		/// Конструктор с сообщением и внутренним исключением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="sessionId">Идентификатор сессии.</param>
		/// <param name="sessionKey">Ключ сессии.</param>
		public SessionOutOfServiceException(string message, Exception inner, Guid sessionId, ulong sessionKey)
			: base(message, inner)
		{
			// Both values are taken as given; nothing checks that the key and the id describe the
			// same session.
			this.sessionId = sessionId;
			this.sessionKey = sessionKey;
		}

		/// <summary>
		/// Конструктор для сериализации.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected SessionOutOfServiceException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Names must match GetObjectData. Unparsable values fall back to Guid.Empty and 0.
			Guid.TryParse(info.GetString("SessionID"), out sessionId);
			UInt64.TryParse(info.GetString("SessionKey"), out sessionKey);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Идентификатор сессии.
		/// </summary>
		public override Guid ObjectId
		{
			// Reports the session id as the failing object; Guid.Empty when the exception was
			// built without one.
			get
			{
				return sessionId;
			}
		}
		
		/// <summary>
		/// Идентификатор сессии.
		/// </summary>
		public virtual Guid SessionId
		{
			get
			{
				return sessionId;
			}
		}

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
			info.AddValue("SessionID", sessionId.ToString(), typeof(String));
			info.AddValue("SessionKey", sessionKey.ToString(), typeof(String));
		}

		#endregion Methods

		/// <summary>
		/// Текст сообщения.
		/// </summary>
		public override string Message
		{
			get
			{
				string result = base.Message;
				// Each line is added only when its part is set, so an exception built from a
				// message alone shows just the base text. Example: key 21474836483 with Guid.Empty
				// adds only the key line.
				if (sessionId != Guid.Empty)
				{
					string part = string.Format("Идентификатор сессии: {0}", sessionId);
					result = result + Environment.NewLine + part;
				}
				if (sessionKey != 0)
				{
					string part = string.Format("Ключ сессиии: {0}", sessionKey);
					result = result + Environment.NewLine + part;
				}
				return result;
			}
		}
	}
}
