/*
 * Scope shared by tracked items and stamped with a version when created. Registration only rejects
 * null, and NeedRefresh answers true for every item.
 */
using System;
using System.Runtime.CompilerServices;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	internal sealed class TrackItemContext
	{
		readonly long version;


		public TrackItemContext()
		{
			this.version = VersionCounter.GetNextVersion();
		}
		
		public long ScopeVersion => this.version; 

		public void Register<TData>(TrackItem<TData> trackItem)
		{
			if(trackItem==null)
				throw new ArgumentNullException(nameof(trackItem));
		}

		public bool NeedRefresh(ITrackItem trackItem)
		{
			return true; 
		}
	}
}
