/*
 * Holds a Guid as SqlGuid, with the provider fixed to Sql. Value unwraps the stored object, so
 * reading before assignment or while it holds SqlGuid.Null throws.
 */
using System;
using System.Data.SqlTypes;

namespace LorreNor.Dal
{
    public sealed class DalGuid : DalTypeBase
    {
        public DalGuid(long maxSize, string name)
            : base(maxSize, name)
        {
        }

        public Guid Value
        {
            get
            {
                return ((SqlGuid)rawValue).Value;
            }
            set
            {
                isInitialized = true;
                rawValue = new SqlGuid(value);
            }
        }

        protected override object Null
        {
            get
            {
                return SqlGuid.Null;
            }
        }
    }
}
