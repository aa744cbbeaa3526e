/*
 * Extends InvalidOperationException with a host id, a session id and a numeric session key for
 * failures at the infrastructure level. Constructors given a ulong key obtain the ids from a
 * HostSessionKey built from it. Constructors given a session Guid obtain the key from it. This
 * lets callers pass whichever form they hold. Message adds a host and session line when the host
 * id is set, and serialization stores all three values as strings.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при невозможности выполнения операции по причине сбоя на инфраструктурном уровне.
	/// </summary>
	[Serializable]
	public class InfrastructureException : InvalidOperationException
	{
		#region PrivateMembers

		private readonly Guid hostID;

		private readonly Guid sessionId;

		private readonly ulong sessionKey;

		#endregion

		#region ctors 

		public InfrastructureException() {}

        public InfrastructureException(ulong sessionKey)
		{
			// Both ids are taken from the key's parts; the caller supplies no Guid here.
			var sessionKeyParts = new HostSessionKey(sessionKey);
			hostID = (Guid)sessionKeyParts.GetHostGlobalId();
			sessionId = (Guid)sessionKeyParts.GetSessionId();
			this.sessionKey = sessionKey;
		}

        public InfrastructureException(Guid hostId, Guid sessionId)
		{
			hostID = hostId;
			this.sessionId = sessionId;
			// The key is produced from the session id alone; the host id passed in plays no part
			// in it.
			HostSessionKey.TryParse(sessionId, out var hsk);
			sessionKey = (ulong)hsk;
		}

        public InfrastructureException(Guid hostId, ulong sessionKey)
		{
			// Only the session id comes from the key. The host id is the one the caller passed,
			// even where the key's own host part differs.
			var sessionKeyParts = new HostSessionKey(sessionKey);
			hostID = hostId;
			sessionId = (Guid)sessionKeyParts.GetSessionId();
			this.sessionKey = sessionKey;
		}

		public InfrastructureException(string message) : base(message) {}

        public InfrastructureException(string message, ulong sessionKey)
			: base(message)
		{
			var sessionKeyParts = new HostSessionKey(sessionKey);
			hostID = (Guid)sessionKeyParts.GetHostGlobalId();
			sessionId = (Guid)sessionKeyParts.GetSessionId();
			this.sessionKey = sessionKey;
		}

        public InfrastructureException(string message, Guid hostId, Guid sessionId)
			: base(message)
		{
			hostID = hostId;
			this.sessionId = sessionId;
			HostSessionKey.TryParse(sessionId, out var hsk);
			sessionKey = (ulong)hsk;
		}

		public InfrastructureException(string message, Exception innerException) : base(message, innerException) {}

        public InfrastructureException(string message, Exception innerException, Guid hostId, Guid sessionId)
			: base(message, innerException)
		{
			hostID = hostId;
			this.sessionId = sessionId;
			HostSessionKey.TryParse(sessionId, out var hsk);
			sessionKey = (ulong)hsk;
		}

        public InfrastructureException(string message, Exception innerException, ulong sessionKey)
			: base(message, innerException)
		{
			var sessionKeyParts = new HostSessionKey(sessionKey);
			hostID = (Guid)sessionKeyParts.GetHostGlobalId();
			sessionId = (Guid)sessionKeyParts.GetSessionId();
			this.sessionKey = sessionKey;
		}

        protected InfrastructureException(SerializationInfo info, StreamingContext context):
			base(info, context) 
		{
		    Guid.TryParse(info.GetString("HostId"), out hostID);
		    Guid.TryParse(info.GetString("SessionId"), out sessionId);
		    // All three values travel as strings; unparsable text leaves Guid.Empty or 0.
		    ulong.TryParse(info.GetString("SessionKey"), out sessionKey);
        }

		#endregion

		#region PublicMethods

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			base.GetObjectData(info, context);
			info.AddValue("HostId", hostID.ToString(), typeof(string));
			info.AddValue("SessionId", sessionId.ToString(), typeof(string));
			info.AddValue("SessionKey", sessionKey.ToString(), typeof(string));
		}

		#region Public Properties

		public override string Message
		{
			get
			{
				var baseMessage = base.Message;

				// Only the host id decides. For example, an exception built with an empty host id
				// and a set session id shows no detail line, even though the session id and key
				// are set.
				if (hostID != Guid.Empty)
				{
					var newMessage = string.Format("Хост: {0}, Сессия: {1}", hostID, sessionId);
					return baseMessage + Environment.NewLine + newMessage;
				}
				return baseMessage;
			}
		}

		public virtual Guid HostId { get { return hostID; } }

		public virtual Guid SessionID { get { return sessionId; } }

		public virtual ulong SessionKey { get { return sessionKey; } }

		#endregion
		#endregion
	}
}
