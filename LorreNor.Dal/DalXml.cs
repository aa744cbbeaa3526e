/*
 * Holds XML text as SqlXml under the Sql provider. The setter feeds the string through an
 * XmlTextReader over a StringReader, so a null string throws ArgumentNullException.
 */
using System.Data.SqlTypes;
using System.IO;
using System.Xml;

namespace LorreNor.Dal
{
    public sealed class DalXml : DalTypeBase
    {
        public DalXml(long maxSize, string name)
            : base(maxSize, name)
        {
        }

        public string Value
        {
            get
            {
                return ((SqlXml)rawValue).Value;
            }
            set
            {
                isInitialized = true;
                rawValue = new SqlXml(new XmlTextReader(new StringReader(value)));
            }
        }

        protected override object Null
        {
            get
            {
                return SqlXml.Null;
            }
        }
    }
}
