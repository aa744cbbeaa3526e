/*
 * Holds a float as SqlSingle, with the provider fixed to Sql. Value unwraps the stored object, so
 * reading it unset or while SqlSingle.Null is stored throws.
 */
using System.Data.SqlTypes;

namespace LorreNor.Dal
{
    public sealed class DalSingle : DalTypeBase
    {
        public DalSingle(long maxSize, string name)
            : base(maxSize, name)
        {
        }

        public float Value
        {
            get
            {
                return ((SqlSingle)rawValue).Value;
            }
            set
            {
                isInitialized = true;
                rawValue = new SqlSingle(value);
            }
        }

        protected override object Null
        {
            get
            {
                return SqlSingle.Null;
            }
        }
    }
}
