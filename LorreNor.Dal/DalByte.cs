/*
 * Holds a byte as SqlByte, with the provider fixed to Sql by the base constructor. Value unwraps
 * it, so reading it unset or while null throws.
 */
using System.Data.SqlTypes;

namespace LorreNor.Dal
{
    public sealed class DalByte : DalTypeBase
    {
        public DalByte(long maxSize, string name)
            : base(maxSize, name)
        {
        }

        public byte Value
        {
            get
            {
                return ((SqlByte)rawValue).Value;
            }
            set
            {
                isInitialized = true;
                rawValue = new SqlByte(value);
            }
        }

        protected override object Null
        {
            get
            {
                return SqlByte.Null;
            }
        }
    }
}
