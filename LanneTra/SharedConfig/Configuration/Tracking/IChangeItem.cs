/*
 * A data item that also reports whether it changed.
 */
namespace LanneTra.SharedConfig.Configuration.Tracking
{
	internal interface IChangeItem<TData>: IDataItem<TData>
	{
		bool Changed { get; }
	}
}
