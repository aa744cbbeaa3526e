/*
 * Holds a long as SqlInt64 under the Sql provider. Reading Value before an assignment, or after
 * IsNull or IsDefault stored SqlInt64.Null, throws.
 */
using System.Data.SqlTypes;

namespace LorreNor.Dal
{
    public sealed class DalInt64 : DalTypeBase
    {
        public DalInt64(long maxSize, string name)
            : base(maxSize, name)
        {
        }

        public long Value
        {
            get
            {
                return ((SqlInt64)rawValue).Value;
            }
            set
            {
                isInitialized = true;
                rawValue = new SqlInt64(value);
            }
        }

        protected override object Null
        {
            get
            {
                return SqlInt64.Null;
            }
        }
    }
}
