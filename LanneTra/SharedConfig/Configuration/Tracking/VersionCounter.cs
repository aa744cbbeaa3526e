/*
 * Process-wide atomic counter; each call returns a distinct, increasing value starting from 1.
 */
namespace LanneTra.SharedConfig.Configuration.Tracking
{
	internal sealed class VersionCounter
	{
		static long version; 
		
		public static long GetNextVersion()
		{
			return System.Threading.Interlocked.Increment(ref version);
		}
	}
}
