/*
 * Wraps a byte array as either SqlBinary or OracleBinary, depending on the provider given at
 * construction. Value converts between byte[] and the stored provider object. Null supplies the
 * matching typed null, which the base class uses for IsDefault, BindValue and IsNull.
 */
using System.Data.SqlTypes;
using Oracle.DataAccess.Types;

namespace LorreNor.Dal
{
    public sealed class DalBinary : DalTypeBase
    {
        public DalBinary(long maxSize, string name, DalSupportedProvider provider)
            : base(maxSize, name, provider)
        {
        }

        public byte[] Value
        {
            get
            {
                // Casts the stored object to the provider's binary type. Reading before any
                // assignment fails on the null rawValue, and reading a stored typed null throws
                // from the provider type.
                switch (Provider)
                {
                    case DalSupportedProvider.Sql:
                        return ((SqlBinary)rawValue).Value;
                    case DalSupportedProvider.Oracle:
                        return ((OracleBinary)rawValue).Value;
                    default:
                        return null;
                }
            }
            set
            {
                // The flag is set before the switch, so a provider outside both cases still counts
                // as set while rawValue keeps its previous content.
                isInitialized = true;

                switch (Provider)
                {
                    case DalSupportedProvider.Sql:
                        rawValue = new SqlBinary(value);
                        break;
                    case DalSupportedProvider.Oracle:
                        rawValue = new OracleBinary(value);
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
                        return SqlBinary.Null;
                    case DalSupportedProvider.Oracle:
                        return OracleBinary.Null;
                    default:
                        return null;
                }
            }
        }
    }
}
