/*
 * Holds a service token and a composite token as strings, set once by the internal constructor.
 */
namespace CorLib.GenericWebServices
{
	public class TokenPair
	{
		internal TokenPair(string serviceToken, string compositeToken)
		{
			this.CompositeToken = compositeToken;
			this.ServiceToken = serviceToken;
		}

		public string CompositeToken { get; }

		public string ServiceToken { get; }
	}
}
