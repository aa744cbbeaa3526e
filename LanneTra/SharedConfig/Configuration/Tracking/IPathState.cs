/*
 * Tracked directory snapshot: DirectoryInfo, full name, existence and error. GetActual takes a
 * change tracker.
 */
using System.IO; 

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	internal interface IPathState: ITrackItem<IPathState>
	{
		DirectoryInfo DirectoryInfo { get; }

		string FullName { get; }

		bool Exists { get; }

		string Error { get; }

		IPathState GetActual(IChangeTracker tracker);
	}
}
