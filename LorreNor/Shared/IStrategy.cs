/*
 * Strategy step with an instance type name and pre and post handlers taking a context.
 */
namespace LorreNor.Shared
{
    public interface IStrategy
    {
        string InstanceType { get; }
        void ExecutePreHandler(IStrategyContext context);
        void ExecutePostHandler(IStrategyContext context);
    }
}
