/*
 * Policy-backed data context item holding a typed value, with a typed read-only view.
 */
namespace LorreNor.Shared
{
    public interface ITypedDataContextItem<TItem> : IDataContextItem, IPolicy
    {
        TItem ContextItemValue { get; set; }
        ITypedDataContextItem<TItem> TypedReadOnly { get; }
    }
}
