/*
 * Re-exposes the current identity, user name and identifiers, and identifier lookups for any
 * IIdentity, within this namespace by forwarding each member to the same-named members of the
 * LanneTra authentication helper, holding no state of its own.
 */
using System.Security.Claims;
using System.Security.Principal;
using LanneTra.Security.Authentication;
using LanneTra.Security.Extensions;

namespace LorreNor.Security
{
	public static class AcpIdentityHelper
	{
		/// <summary>
		/// The LanneTra class is named in full because the bare name AcpIdentityHelper would bind
		/// to this class and make each member call itself.
		/// </summary>
		public static ClaimsIdentity GetCurrent() => LanneTra.Security.Authentication.AcpIdentityHelper.GetCurrent();
		public static string CurrentUserName => LanneTra.Security.Authentication.AcpIdentityHelper.CurrentUserName;
		public static string CurrentUserSid => LanneTra.Security.Authentication.AcpIdentityHelper.CurrentUserSid;
		private static string CurrentUserId => LanneTra.Security.Authentication.AcpIdentityHelper.CurrentUserId;
		public static string CurrentUserSomeId => LanneTra.Security.Authentication.AcpIdentityHelper.CurrentUserSomeId;
		public static string GetUserSid(IIdentity inputIdentity) => LanneTra.Security.Authentication.AcpIdentityHelper.GetUserSid(inputIdentity);
		public static string GetUserId(IIdentity inputIdentity) => LanneTra.Security.Authentication.AcpIdentityHelper.GetUserId(inputIdentity);
		public static string GetUserSomeId(IIdentity inputIdentity) => LanneTra.Security.Authentication.AcpIdentityHelper.GetUserSomeId(inputIdentity);
	    internal static bool IsIdentityAuthenticated(this IIdentity identity) => AcpIdentityExtensions.IsIdentityAuthenticated(identity);
	}
}
