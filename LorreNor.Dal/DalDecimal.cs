/*
 * Wraps a decimal as SqlDecimal or OracleDecimal, depending on the constructor's provider. Value
 * converts in both directions, and Null returns the matching typed null. A provider matching
 * neither case reads as zero, and assigning to it only sets the initialized flag.
 */
using System.Data.SqlTypes;
using Oracle.DataAccess.Types;

namespace LorreNor.Dal
{
    public sealed class DalDecimal : DalTypeBase
    {
        public DalDecimal(long maxSize, string name, DalSupportedProvider provider)
            : base(maxSize, name, provider)
        {
        }

        public decimal Value
        {
            get
            {
                // Reading before any assignment fails on the null rawValue, and a stored typed
                // null throws when unwrapped.
                switch (Provider)
                {
                    case DalSupportedProvider.Sql:
                        return ((SqlDecimal)rawValue).Value;
                    case DalSupportedProvider.Oracle:
                        return ((OracleDecimal)rawValue).Value;
                    default:
                        return decimal.Zero;
                }
            }
            set
            {
                isInitialized = true;

                switch (Provider)
                {
                    case DalSupportedProvider.Sql:
                        rawValue = new SqlDecimal(value);
                        break;
                    case DalSupportedProvider.Oracle:
                        rawValue = new OracleDecimal(value);
                        break;
                    default:
                        break;
                }
            }
        }

        protected override object Null
        {
            get
            {
                switch (Provider)
                {
                    case DalSupportedProvider.Sql:
                        return SqlDecimal.Null;
                    case DalSupportedProvider.Oracle:
                        return OracleDecimal.Null;
                    default:
                        return null;
                }
            }
        }
    }
}
