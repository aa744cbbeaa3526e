/*
 * Internal named, editable list of strategies that builds an array for a direction.
 */
using System.Collections.Generic;

namespace LorreNor.Shared
{
    internal interface IStrategyChain : IList<IStrategy>
    {
        string Name { get; }
        IStrategy[] MakeStrategyList(ApplyDirection direction);
    }
}
