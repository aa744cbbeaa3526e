/*
 * Wraps a DateTime as SqlDateTime or OracleDate, depending on the provider passed in. Value
 * converts both ways, and Null gives the provider's typed null for the base class's default and
 * null handling. A provider outside both cases reads as DateTime.MinValue and stores nothing.
 */
using System;
using System.Data.SqlTypes;
using Oracle.DataAccess.Types;

namespace LorreNor.Dal
{
    public sealed class DalDateTime : DalTypeBase
    {
        public DalDateTime(long maxSize, string name, DalSupportedProvider provider)
            : base(maxSize, name, provider)
        {
        }

        public DateTime Value
        {
            get
            {
                switch (Provider)
                {
                    case DalSupportedProvider.Sql:
                        // Unboxing fails while rawValue is still null, and a stored typed null
                        // throws on reading its Value.
                        return ((SqlDateTime)rawValue).Value;
                    case DalSupportedProvider.Oracle:
                        return ((OracleDate)rawValue).Value;
                    default:
                        return DateTime.MinValue;
                }
            }
            set
            {
                isInitialized = true;

                switch (Provider)
                {
                    case DalSupportedProvider.Sql:
                        // SqlDateTime accepts a narrower range than DateTime, so a value such as
                        // DateTime.MinValue throws SqlTypeException here.
                        rawValue = new SqlDateTime(value);
                        break;
                    case DalSupportedProvider.Oracle:
                        rawValue = new OracleDate(value);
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
                        return SqlDateTime.Null;
                    case DalSupportedProvider.Oracle:
                        return OracleDate.Null;
                    default:
                        return null;
                }
            }
        }
    }
}
