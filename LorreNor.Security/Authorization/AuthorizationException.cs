/*
 * Exception for denied access, deriving from ApplicationException. The parameterless constructor
 * supplies "Access is denied", and the protected constructor restores instances from serialized
 * data.
 */
using System;
using System.Runtime.Serialization;
using LorreNor.Communication;

namespace LorreNor.Security.Authorization
{
	[Serializable]
    [CommunicationTransparent]
	public class AuthorizationException : ApplicationException
	{
		public AuthorizationException()
			: base("Access is denied")
		{
		}
		public AuthorizationException(string message)
			: base(message)
		{
		}
		public AuthorizationException(string message, Exception inner)
			: base(message, inner)
		{
		}
		protected AuthorizationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
