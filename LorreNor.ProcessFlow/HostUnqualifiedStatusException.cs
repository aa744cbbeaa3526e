/*
 * Extends UnqualifiedStatusException with a host id, a session id, a status code and a status
 * accuracy code. Each constructor either leaves all four at their defaults or sets all four
 * together. Message adds a status line only when the host id is set. GetObjectData and the
 * protected constructor carry the ids as strings and the codes under the keys Status and Accuracy.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при попытке выполнения неквалифицированной операции над нитью.
	/// </summary>
	[Serializable]
	public class HostUnqualifiedStatusException : UnqualifiedStatusException
	{
		#region PrivateMembers

		/// <summary>
		/// Guid.Empty here means no host details were given. Message checks only this field, so a
		/// session id or status passed with an empty host id is not printed.
		/// </summary>
		private readonly Guid hostID = Guid.Empty;

		private readonly Guid sessionId = Guid.Empty;

		private readonly int status;

		private readonly int statusAccuracy;

		#endregion
		#region Ctors

		public HostUnqualifiedStatusException() { }

        public HostUnqualifiedStatusException(Guid hostId, Guid sessionId, int statusCode, int statusAccuracyCode)
		{
			hostID = hostId;
			this.sessionId = sessionId;
			status = statusCode;
			statusAccuracy = statusAccuracyCode;
		}

        public HostUnqualifiedStatusException(string message)
			: base(message)
		{
		}

        public HostUnqualifiedStatusException(string message, Guid hostId, Guid sessionId, int statusCode, int statusAccuracyCode)
			: base(message)
		{
			hostID = hostId;
			this.sessionId = sessionId;
			status = statusCode;
			statusAccuracy = statusAccuracyCode;
		}

		public HostUnqualifiedStatusException(string message, Exception inner)
			: base(message, inner)
		{
		}

        public HostUnqualifiedStatusException(string message, Exception inner, Guid hostId, Guid sessionId, int statusCode, int statusAccuracyCode)
			: base(message, inner)
		{
			hostID = hostId;
			this.sessionId = sessionId;
			status = statusCode;
			statusAccuracy = statusAccuracyCode;
		}

		protected HostUnqualifiedStatusException(SerializationInfo info, StreamingContext context) : base(info, context) {
		    // The ids are read back as text; an unparsable string leaves the field as Guid.Empty.
		    Guid.TryParse(info.GetString("HostID"), out hostID);
		    Guid.TryParse(info.GetString("SessionID"), out sessionId);
			status = info.GetInt16("Status");
			statusAccuracy = info.GetInt16("Accuracy");
		}

		#endregion

		#region PublicMethods

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null) throw new ArgumentNullException("info");
			base.GetObjectData(info, context);
			info.AddValue("HostID", hostID.ToString(), typeof(string));
			info.AddValue("SessionID", sessionId.ToString(), typeof(string));
			info.AddValue("Status", status, typeof(int));
			info.AddValue("Accuracy", statusAccuracy, typeof(int));
		}

		#region Public Properties

		public override string Message
		{
			get
			{
				var baseMessage = base.Message;

				// Example: a set host id, an empty session id, status 3 and accuracy 1 give the
				// base text, a newline, then the host line with the status shown as 3 (1) and two
				// trailing spaces.
				if (hostID != Guid.Empty)
				{
					var newMessage = string.Format("Хост: {0}, Сессия: {1}, Статус: {2} ({3})  ", hostID, sessionId, status, statusAccuracy);
					return baseMessage + Environment.NewLine + newMessage;
				}
				return baseMessage;
			}
		}

		public virtual Guid HostId { get { return hostID; } }

		public virtual Guid SessionID { get { return sessionId; } }

		public virtual int HostStatusCode { get { return status; } }

		public virtual int HostStatusAccuracyCode { get { return statusAccuracy; } }

		#endregion

		#endregion
	}
}
