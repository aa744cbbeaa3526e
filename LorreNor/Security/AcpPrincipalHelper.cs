/*
 * Re-exposes the current principal by forwarding to the LanneTra authentication helper of the same
 * name.
 */
using System.Security.Principal;
using LanneTra.Security.Authentication;

namespace LorreNor.Security
{
	public static class AcpPrincipalHelper
	{
		public static IPrincipal CurrentPrincipal => LanneTra.Security.Authentication.AcpPrincipalHelper.CurrentPrincipal;
	}
}
