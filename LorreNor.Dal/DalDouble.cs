/*
 * Holds a double as SqlDouble with the provider fixed to Sql. Value unwraps it, so reading it
 * unset or while it holds SqlDouble.Null throws.
 */
using System.Data.SqlTypes;

namespace LorreNor.Dal
{
    public sealed class DalDouble : DalTypeBase
    {
        public DalDouble(long maxSize, string name)
            : base(maxSize, name)
        {
        }

        public double Value
        {
            get
            {
                return ((SqlDouble)rawValue).Value;
            }
            set
            {
                isInitialized = true;
                rawValue = new SqlDouble(value);
            }
        }

        protected override object Null
        {
            get
            {
                return SqlDouble.Null;
            }
        }
    }
}
