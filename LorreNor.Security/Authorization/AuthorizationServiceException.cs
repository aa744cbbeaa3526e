/*
 * Exception for failures of the authorization service itself. The identity extension methods throw
 * it for an anonymous or unauthenticated WindowsIdentity, or one without a user SID. The protected
 * constructor supports deserialization.
 */
using System;
using System.Runtime.Serialization;
using LorreNor.Communication;

namespace LorreNor.Security.Authorization
{
	[Serializable]
    [CommunicationTransparent]
    public class AuthorizationServiceException : Exception
	{
		public AuthorizationServiceException()
			: base("Ошибка сервиса авторизации")
		{
		}
		public AuthorizationServiceException(string message)
			: base(message)
		{
		}
		public AuthorizationServiceException(string message, Exception inner)
			: base(message, inner)
		{
		}
		protected AuthorizationServiceException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
