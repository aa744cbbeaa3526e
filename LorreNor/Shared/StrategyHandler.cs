/*
 * Names the two strategy handler phases, matching the pre and post handlers of IStrategy.
 */
namespace LorreNor.Shared
{
    public enum StrategyHandler
    {
        Pre,
        Post
    }
}
