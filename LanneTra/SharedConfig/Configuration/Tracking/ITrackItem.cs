/*
 * Versioned items; Shot reads the version and data together under a change tracker.
 */
using System;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	internal interface ITrackItem
	{
		long Version { get; }
	}

	internal interface ITrackItem<TData>: ITrackItem
	{
		void Shot(IChangeTracker localTracker, out long version, out TData data); 
	}
}
