/*
 * Decides whether a named provider may write, based on a list of names in which a "*" entry allows
 * every name.
 */
using System.Collections.Generic;

namespace LorreNor.DocumentFlow
{
	internal class ProviderWriteAccessValidator
	{
		private readonly bool anyAllowed;
		private readonly HashSet<string> providers;

		public ProviderWriteAccessValidator(string[] providers)
		{
			// A "*" anywhere in the list stops the scan, and the other names are not stored.
			for (int i = 0; i < providers.Length; i++)
				if(string.Equals(providers[i], "*"))
				{
					anyAllowed = true;
					this.providers = new HashSet<string>();
					return;
				}
			anyAllowed = false;
			this.providers = new HashSet<string>(providers);
		}

		public bool Validate(string providerName)
		{
			// Matching is exact and case-sensitive. An empty list denies every name.
			return anyAllowed || (providers.Count > 0 && providers.Contains(providerName));
		}
	}
}
