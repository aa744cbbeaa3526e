/*
 * Carries one value with an event. The value is set once in the constructor and read through Data,
 * and ToString gives an empty string when that value is null.
 */
using System;

namespace Microsoft.Practices.CompositeUI.Utility
{
    /// <summary>
    /// Event arguments that carry one value.
    /// </summary>
    public class DataEventArgs<TData> : EventArgs
    {
        private readonly TData data;

        public DataEventArgs(TData data)
        {
            this.data = data;
        }

        public TData Data
        {
            get { return data; }
        }

        public override string ToString()
        {
            return data == null ? string.Empty : data.ToString();
        }
    }
}
