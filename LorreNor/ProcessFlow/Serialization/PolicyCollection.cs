using System;
using System.Collections.Generic;

namespace LorreNor.ProcessFlow.Serialization
{
    /// <summary>
    /// Политики элемента в сериализационном представлении, в порядке записи.
    /// Держит политики и процессов, и регламентов, поэтому элементы хранятся как object.
    /// </summary>
    [Serializable]
    public sealed class PolicyCollection : List<object>
    {
        public PolicyCollection()
        {
        }

        public PolicyCollection(IEnumerable<object> policies)
            : base(policies)
        {
        }
    }
}
