/*
 * Tracked file snapshot: names, existence, check error, modification time, length and FileInfo.
 * GetActual returns the current state, given a change tracker.
 */
using System;
using System.IO;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	internal interface IFileState: ITrackItem<IFileState>
	{
		string FullName { get; }

		string FileName { get; }

		string DirectoryName { get; }

		bool Exists { get; }

		string CheckError { get; }

		DateTime Modify { get; }

		long Length { get; }

		FileInfo FileInfo { get; }

		IFileState GetActual(IChangeTracker tracker);
	}
}
