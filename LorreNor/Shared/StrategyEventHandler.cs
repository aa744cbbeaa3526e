/*
 * Delegate that receives a strategy context and returns nothing.
 */
namespace LorreNor.Shared
{
    public delegate void StrategyEventHandler(IStrategyContext context);
}
