/*
 * Holds a boolean as SqlBoolean, with the provider fixed to Sql by the two-argument base
 * constructor. Reading Value before any assignment, or while it holds the typed null, throws.
 */
using System.Data.SqlTypes;

namespace LorreNor.Dal
{
    public sealed class DalBoolean : DalTypeBase
    {
        public DalBoolean(long maxSize, string name)
            : base(maxSize, name)
        {
        }

        public bool Value
        {
            get
            {
                return ((SqlBoolean)rawValue).Value;
            }
            set
            {
                isInitialized = true;
                rawValue = new SqlBoolean(value);
            }
        }

        protected override object Null
        {
            get
            {
                return SqlBoolean.Null;
            }
        }
    }
}
