/*
 * Base for tracked items. Each one gets a unique id from the shared VersionCounter when it is
 * constructed and registers with its context when one is given. Subclasses supply Version and
 * Shot.
 */
using System;
using System.Diagnostics;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	[DebuggerDisplay("{TrackItemExtensions.GetDiagnosticName(this)}")]
	internal abstract class TrackItem<TData> : ITrackItem <TData>
	{
		readonly TrackItemContext context; 
		readonly long itemId; 

		protected TrackItem(TrackItemContext context)
		{
			this.context = context;
			this.itemId = VersionCounter.GetNextVersion();
			context?.Register(this);
		}

		public abstract long Version { get; }

		public abstract void Shot(IChangeTracker localTracker, out long version, out TData data);

		protected TrackItemContext Context => this.context;
		
		public long ItemId => this.itemId;
	}
}
