/*
 * Exposes user-id comparison by passing both ids straight to IdHelper.Match.
 */
using LanneTra.Security.UserInfo.Helpers;

namespace LorreNor.Security
{
	public static class AcpIdHelper
	{
		public static bool Match(string userId1, string userId2) => IdHelper.Match(userId1, userId2);
	}
}
