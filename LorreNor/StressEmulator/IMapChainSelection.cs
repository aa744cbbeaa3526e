/*
 * Holds chains and tries to pick one for a given execution index.
 */
using System.Collections.Generic;

namespace LorreNor.StressEmulator
{
    interface IMapChainSelection
    {
        IList<Chain> Chains { get; }
        bool TryGetChain(int indexExecution, out Chain executionChain);
    }
}
