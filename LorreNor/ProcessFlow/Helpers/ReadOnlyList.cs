using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorreNor.ProcessFlow.Helpers
{
    /// <summary>
    /// Список только для чтения поверх исходного списка (изменения исходного видны через него).
    /// </summary>
    public sealed class ReadOnlyList<T> : ReadOnlyCollection<T>
    {
        public ReadOnlyList(IList<T> list)
            : base(list)
        {
        }
    }
}
