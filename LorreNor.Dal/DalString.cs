/*
 * Wraps a string as SqlString or OracleString, depending on the constructor's provider. Value
 * converts both ways, and Null supplies the matching typed null for the base class. A provider
 * outside both cases reads as null and leaves rawValue unchanged when assigned.
 */
using System.Data.SqlTypes;
using Oracle.DataAccess.Types;

namespace LorreNor.Dal
{
    public sealed class DalString : DalTypeBase
    {
        public DalString(long maxSize, string name, DalSupportedProvider provider)
            : base(maxSize, name, provider)
        {
        }

        public string Value
        {
            get
            {
                // Unboxing fails while rawValue is still null, and a stored typed null throws from
                // the provider type when read.
                switch (Provider)
                {
                    case DalSupportedProvider.Sql:
                        return ((SqlString)rawValue).Value;
                    case DalSupportedProvider.Oracle:
                        return ((OracleString)rawValue).Value;
                    default:
                        return null;
                }
            }
            set
            {
                // The flag is set before the switch, so even an unmatched provider marks the
                // wrapper as assigned.
                isInitialized = true;

                switch (Provider)
                {
                    case DalSupportedProvider.Sql:
                        rawValue = new SqlString(value);
                        break;
                    case DalSupportedProvider.Oracle:
                        rawValue = new OracleString(value);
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
                        return SqlString.Null;
                    case DalSupportedProvider.Oracle:
                        return OracleString.Null;
                    default:
                        return null;
                }
            }
        }
    }
}
