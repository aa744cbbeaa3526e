/*
 * Holds a changed flag that callers report to through MarkChanged.
 */
namespace LanneTra.SharedConfig.Configuration.Tracking
{
	internal interface IChangeTracker
	{
		bool Changed { get; }

		void MarkChanged(bool changed);
	}
}
