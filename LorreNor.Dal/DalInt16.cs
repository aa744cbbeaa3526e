/*
 * Holds a short as SqlInt16 under the Sql provider. Value unwraps the stored object, which throws
 * if nothing was assigned or the typed null is stored.
 */
using System.Data.SqlTypes;

namespace LorreNor.Dal
{
    public sealed class DalInt16 : DalTypeBase
    {
        public DalInt16(long maxSize, string name)
            : base(maxSize, name)
        {
        }

        public short Value
        {
            get
            {
                return ((SqlInt16)rawValue).Value;
            }
            set
            {
                isInitialized = true;
                rawValue = new SqlInt16(value);
            }
        }

        protected override object Null
        {
            get
            {
                return SqlInt16.Null;
            }
        }
    }
}
