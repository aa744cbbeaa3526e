/*
 * Bundles a ServiceToken, a primary token and any further tokens into one token, keyed by each
 * member's type. Callers fetch a member back by that exact type.
 */
using System;

namespace CorLib.GenericWebServices
{
	[WebServiceToken("CT", "0")]
	public sealed class CompositeToken : AbstractToken
	{
		public CompositeToken()
		{
		}

		internal CompositeToken(ServiceToken serviceToken, AbstractToken primaryToken, params AbstractToken[] advancedTokens)
		{
			if (serviceToken == null)
				throw new ArgumentNullException("serviceToken");
			if (primaryToken == null)
				throw new ArgumentNullException("primaryToken");
			if (primaryToken is ServiceToken)
				throw new ArgumentException("Сервисные токены не допустимо указывать в составе композитного токена");

			this.RegisterToken(serviceToken);
			// Casting to dynamic makes RegisterToken bind TToken to the token's runtime type, so
			// it is keyed by its concrete class rather than AbstractToken.
			this.RegisterToken((dynamic)primaryToken);

			// Two tokens of the same runtime type throw on the duplicate key, and a null array from
			// the caller throws here.
			foreach (AbstractToken advancedToken in advancedTokens)
			{
				this.RegisterToken((dynamic)advancedToken);
			}
		}

		public bool TryGetToken<TToken>(out TToken token) where TToken : AbstractToken
		{
			// The lookup uses the exact type, so asking for a base class of a stored token returns
			// false.
			if (!this.Tokens.TryGetValue(typeof(TToken), out AbstractToken abstractToken))
			{
				token = default(TToken)!;
				return false;
			}

			token = (TToken)(object)abstractToken;
			return true;
		}
	}
}
