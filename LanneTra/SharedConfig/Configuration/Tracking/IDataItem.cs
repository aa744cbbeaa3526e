/*
 * A tracked item that also exposes its data directly.
 */
namespace LanneTra.SharedConfig.Configuration.Tracking
{
	internal interface IDataItem<TData>: ITrackItem<TData>
	{
		TData Data { get; }

	}
}
