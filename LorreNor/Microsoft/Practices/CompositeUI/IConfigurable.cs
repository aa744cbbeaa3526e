/*
 * Contract for objects that take their settings as a NameValueCollection.
 */
namespace Microsoft.Practices.CompositeUI
{
	using System.Collections.Specialized;

	public interface IConfigurable
	{
		void Configure(NameValueCollection settings);
	}
}
