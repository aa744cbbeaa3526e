/*
 * Holds a decimal as SqlMoney under the Sql provider. SqlMoney has a narrower range than decimal,
 * so assigning an out-of-range value throws OverflowException.
 */
using System.Data.SqlTypes;

namespace LorreNor.Dal
{
    public sealed class DalMoney : DalTypeBase
    {
        public DalMoney(long maxSize, string name)
            : base(maxSize, name)
        {
        }

        public decimal Value
        {
            get
            {
                return ((SqlMoney)rawValue).Value;
            }
            set
            {
                isInitialized = true;
                rawValue = new SqlMoney(value);
            }
        }

        protected override object Null
        {
            get
            {
                return SqlMoney.Null;
            }
        }
    }
}
