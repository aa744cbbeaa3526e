/*
 * Holds an int as SqlInt32 under the Sql provider. Reading Value before an assignment, or after
 * IsNull or IsDefault stored SqlInt32.Null, throws.
 */
using System.Data.SqlTypes;

namespace LorreNor.Dal
{
    public sealed class DalInt32 : DalTypeBase
    {
        public DalInt32(long maxSize, string name)
            : base(maxSize, name)
        {
        }

        public int Value
        {
            get
            {
                return ((SqlInt32)rawValue).Value;
            }
            set
            {
                isInitialized = true;
                rawValue = new SqlInt32(value);
            }
        }

        protected override object Null
        {
            get
            {
                return SqlInt32.Null;
            }
        }
    }
}
