/*
 * Turns an XML string into a TRootElement with XmlSerializer, checking it against an XSD schema
 * whose bytes come from a resource. When that resource is missing, the XML is read without
 * checking.
 */
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace LorreNor.Uc.Infrastructure.Library
{
    internal static class XmlValidationHelper
    {
        public static TRootElement DeserializeXml<TRootElement>(string xml, string xsdResourceName, string schemaUri)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(TRootElement));
            // The reader carries the schema settings, so a mismatch fails during Deserialize, and
            // the reader is disposed afterwards.
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), GetSettings(xml, xsdResourceName, schemaUri)))
            {
                return (TRootElement)serializer.Deserialize(reader);
            }
        }

        private static XmlReaderSettings GetSettings(string xml, string xsdResourceName, string schemaUri)
        {
            var settings = new XmlReaderSettings();
            // The schema is the byte[] resource of that name; the reader then rejects profiles
            // that do not match it.
            var schema = CorLib.Uc.Properties.Resources.ResourceManager.GetObject(xsdResourceName) as byte[];
            // A missing resource, or one that is not byte[], leaves the default settings, which do
            // no schema validation.
            if (schema != null)
            {
                using (var schemaStream = new MemoryStream(schema))
                    settings.Schemas.Add(schemaUri, XmlReader.Create(schemaStream));
                settings.ValidationType = ValidationType.Schema;
            }
            return settings;
        }
    }
}
