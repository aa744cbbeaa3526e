/*
 * Holds an immutable result of a tracked change: the data, its version and whether the call that
 * produced it moved the version. Shot only copies the stored version and data out and ignores the
 * tracker, so a returned result can be read again through the same interface as a live item.
 */
using System;
using System.Diagnostics;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	[DebuggerDisplay("(ChangeItem/{this.currentVersion})  ({changed})  Data:{currentData}")]
	internal readonly struct ChangeItem<TData> : IChangeItem<TData>
	{
		//======================================================================================================================
		private readonly TData currentData;
		private readonly long currentVersion;
		private readonly bool changed;


		//---------------------------------------------------------------------
		public ChangeItem(TData currentData, long currentVersion, bool changed)
		{
			this.currentData = currentData;
			this.currentVersion = currentVersion;
			this.changed = changed;
		}


		//---------------------------------------------------------------------
		public bool Changed => changed;
		public long Version => currentVersion;
		public TData Data => currentData;


		//---------------------------------------------------------------------
		public void Shot(IChangeTracker localTracker, out long version, out TData data)
		{
			version = currentVersion;
			data = currentData;
		}
	} // struct ChangeItem
}
