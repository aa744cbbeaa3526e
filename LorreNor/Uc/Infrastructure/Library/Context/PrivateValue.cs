/*
 * Holds one mutable value of type TItem, set at construction and replaceable through Value.
 */
using System.ComponentModel;

namespace LorreNor.Uc.Infrastructure.Library.Context
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class PrivateValue<TItem>
    {
        public PrivateValue(TItem value)
        {
            Value = value;
        }

        public TItem Value
        {
            get;
            set;
        }
    }
}
