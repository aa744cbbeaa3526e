/*
 * Holds recoverable objects added one by one and runs their recovery.
 */
namespace LorreNor.Shared
{
    public interface IRecoveryStack
    {
        void Add(IRequiresRecovery recovery);
        void ExecuteRecovery();
        int Count { get; }
    }
}
