using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace LorreNor.Uc.Infrastructure.Library
{
    internal static class XmlValidationHelper
    {
        /// <summary>
        /// Deserializes the whole string into TRootElement; a null xml makes StringReader throw
        /// ArgumentNullException.
        /// </summary>
        public static TRootElement DeserializeXml<TRootElement>(string xml, string xsdResourceName, string schemaUri)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(TRootElement));
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), GetSettings(xml, xsdResourceName, schemaUri)))
            {
                return (TRootElement)serializer.Deserialize(reader);
            }
        }

        private static XmlReaderSettings GetSettings(string xml, string xsdResourceName, string schemaUri)
        {
            var settings = new XmlReaderSettings();
            return settings;
        }
    }
}
