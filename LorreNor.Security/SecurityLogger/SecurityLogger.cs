/*
 * Legacy security-log types, all obsolete as errors so new references do not compile. A
 * SecurityLogEntryTemplate names a subsystem and an event with an optional message; SecurityEvents
 * defines three such templates, and SecurityLogEntry copies one and adds event data, identifiers,
 * flags and a time. SecurityLogScope wraps an entry for a using block: the entry is marked failed
 * on creation, Complete marks it successful, and disposal writes it once through
 * ISecurityLoggerService. ObjectInfo is an XML-serializable pair of object type and id attached to
 * an entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using LorreNor.Instrumentation;

namespace LorreNor.Security.SecurityLogger
{
	[Serializable]
	[Obsolete("ISecurityLoggerService устарел, используйте SecurityAudit.AuditService", true)]
	public sealed class ObjectInfo : IXmlSerializable
	{
		public ObjectInfo( )
		{
		}
		#region Serialization
		/// <summary>
		/// Only objectID is validated, with null or empty throwing ArgumentNullException;
		/// objectType accepts any integer.
		/// </summary>
		public ObjectInfo( int objectType, string objectID )
		{
			if( string.IsNullOrEmpty( objectID ) )
				throw new ArgumentNullException( "objectID" );

			this.ObjectType = objectType;
			this.ObjectID = objectID;
		}

		public ObjectInfo( ObjectInfo source )
		{
			if( source == null )
				throw new ArgumentNullException( "source" );

			this.ObjectType = source.ObjectType;
			this.ObjectID = source.ObjectID;
		}


		private const string ObjectTypeElementName = "ObjectType";
		private const string ObjectIdElementName = "ObjectID";


        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads by position, not by element name: it steps into the wrapper, reads the ObjectType
        /// text, then reads ObjectID. It therefore relies on the element order WriteXml produces
        /// and on no whitespace nodes between the elements.
        /// </summary>
        public void ReadXml( XmlReader reader )
		{		
			Debug.Assert( reader != null );
			reader.Read();
			reader.Read();
			this.ObjectType = XmlConvert.ToInt32( reader.ReadString() );
			reader.ReadEndElement();
			this.ObjectID = reader.ReadString();
			reader.ReadEndElement();
		}

        public void WriteXml( XmlWriter writer )
		{
			Debug.Assert( writer != null );

			// Writes only the two child elements; the serializer that calls this method writes the
			// wrapper element.
			writer.WriteElementString( ObjectTypeElementName, XmlConvert.ToString( this.ObjectType ) );
			writer.WriteElementString( ObjectIdElementName, this.ObjectID );		
		}
		#endregion // public members
	
		#region Public properties
		public int ObjectType
		{
			get;
			private set;
		}

		public string ObjectID
		{
			get;
			private set;
		}
		#endregion // Public members
	}


	[SuppressMessage( "Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed",
		Justification = "Компоненты стиля FXCop" )]
	[Obsolete("ISecurityLoggerService устарел, используйте SecurityAudit.AuditService", true)]
	public static class SecurityEvents
	{
		/// <summary>
		/// The three templates share subsystem 1, and their event ids come from the EventIds
		/// interval via Shift at offsets 0, 1 and 2.
		/// </summary>
		public static readonly short SubsystemId = 1;
		public static readonly IdInterval EventIds = new IdInterval( 1001, 99 );

		public static readonly SecurityLogEntryTemplate UserLogon =
			new SecurityLogEntryTemplate( SecurityEvents.SubsystemId, EventIds.Shift( 0 ) );
		public static readonly SecurityLogEntryTemplate UserLogout =
			new SecurityLogEntryTemplate( SecurityEvents.SubsystemId, EventIds.Shift( 1 ) );
		public static readonly SecurityLogEntryTemplate StartUserTask =
			new SecurityLogEntryTemplate( SecurityEvents.SubsystemId, EventIds.Shift( 2 ) );
	}

	[Serializable]
	[Obsolete("ISecurityLoggerService устарел, используйте SecurityAudit.AuditService", true)]
	public sealed class SecurityLogEntry : SecurityLogEntryTemplate
	{

		public SecurityLogEntry( SecurityLogEntryTemplate template )
			: this( template, null )
		{
		}

		public SecurityLogEntry( SecurityLogEntryTemplate template, IEnumerable<KeyValuePair<string, string>> eventData )
			: base( template )
		{
			Init( eventData );
		}

		public SecurityLogEntry( int subsystemID, int eventID )
			: this( subsystemID, eventID, null )
		{
		}

		public SecurityLogEntry( int subsystemID, int eventID, IEnumerable<KeyValuePair<string, string>> eventData )
			: base( subsystemID, eventID )
		{
			Init( eventData );
		}

		/// <summary>
		/// Resets the optional fields to empty defaults and copies the event data into a fresh
		/// dictionary. A duplicate key in eventData makes Dictionary.Add throw ArgumentException,
		/// so construction fails.
		/// </summary>
		private void Init( IEnumerable<KeyValuePair<string, string>> eventData )
		{
			Success = null;
			MessageID = Guid.Empty;
			CorrelationID = Guid.Empty;
			Untrusted = false;
			ObjectInfo = null;			

			EventData = new Dictionary<string, string>();
			AppendData( eventData );
		}

		private void AppendData( IEnumerable<KeyValuePair<string, string>> eventData )
		{
			if( eventData == null )
				return;
			foreach( KeyValuePair<string, string> item in eventData )
				EventData.Add( item );
		}

		public Guid MessageID
		{
			get;
			set;
		}

		/// <summary>
		/// EventTime stays DateTimeOffset.MinValue until it is set.
		/// </summary>
		DateTimeOffset eventTime = DateTimeOffset.MinValue;
		public DateTimeOffset EventTime
		{
			get
			{
				return eventTime;
			}
			set
			{
				eventTime = value;
			}
		}

		public IDictionary<string, string> EventData
		{
			get;
			private set;
		}

		public string UserAccount
		{
			get;
			set;
		}

		public string Computer
		{
			get;
			set;
		}

		public ObjectInfo ObjectInfo
		{
			get;
			set;
		}

		public bool Untrusted
		{
			get;
			set;
		}

		public Guid CorrelationID
		{
			get;
			set;
		}

		public bool? Success
		{
			get;
			set;
		}

		/// <summary>
		/// Hides the base read-only Message with a settable one over the same protected _message
		/// field, so a value set here is also what the base property returns.
		/// </summary>
		public string Message
		{
			get
			{
				return _message;
			}
			set
			{
				_message = value;
			}
		}
	}

	[Serializable]
	[Obsolete("ISecurityLoggerService устарел, используйте SecurityAudit.AuditService", true)]
	public class SecurityLogEntryTemplate
	{
		protected string _message;

		public int SubsystemID
		{
			get;
			protected set;
		}

		public int EventID
		{
			get;
			protected set;
		}

		/// <summary>
		/// Copy constructor used by SecurityLogEntry; it copies the subsystem, the event and the
		/// message.
		/// </summary>
		public SecurityLogEntryTemplate( SecurityLogEntryTemplate source )
		{
			if( source == null )
				throw new ArgumentNullException( "source" );
			SubsystemID = source.SubsystemID;
			EventID = source.EventID;
			_message = source._message;
		}

		public SecurityLogEntryTemplate( int subsystemID, int eventID )
			: this( subsystemID, eventID, null )
		{
		}

		public SecurityLogEntryTemplate( int subsystemID, int eventID, string message )
		{
			this.SubsystemID = subsystemID;
			this.EventID = eventID;
			_message = message;
		}

		public string Message
		{
			get
			{
				return _message;
			}
		}	
	}

	[Obsolete("ISecurityLoggerService устарел, используйте SecurityAudit.AuditService", true)]
	public sealed class SecurityLogScope : IDisposable
	{
		private readonly ISecurityLoggerService service;

		/// <summary>
		/// Success starts as false, so an entry disposed without a call to Complete is logged as
		/// failed.
		/// </summary>
		public SecurityLogScope( ISecurityLoggerService service, SecurityLogEntry securityLogEntry )
		{
			if( service == null )
				throw new ArgumentNullException( "service" );
			if( securityLogEntry == null )
				throw new ArgumentNullException( "securityLogEntry" );

			this.service = service;
			this.SecurityLogEntry = securityLogEntry;
			this.SecurityLogEntry.Success = false;
		}

		public SecurityLogEntry SecurityLogEntry
		{
			get;
			private set;
		}

		public void Complete()
		{
			this.SecurityLogEntry.Success = true;
		}

		bool disposed;
		/// <summary>
		/// Writes the entry at most once. disposed is set only after Write returns, so if Write
		/// throws, a later Dispose tries again.
		/// </summary>
		private void Dispose( bool disposing )
		{
			if( disposed )
				return;
			WriteLogEntry( this.SecurityLogEntry );
			disposed = true;
		}

		private void WriteLogEntry( SecurityLogEntry securityLogEntry )
		{
			service.Write( securityLogEntry );
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}

	[Obsolete("ISecurityLoggerService устарел, используйте SecurityAudit.AuditService", true)]
	public interface ISecurityLoggerService
	{
		Guid Write( SecurityLogEntry securityLogEntry );

		KeyValuePair<string, string> Format( string eventDataName, object eventDataValue );
	}
}
