using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Ixrivo.Lorrara.Csr.Framework.Serialization
{
    public static class Serializer
    {
        /// <summary>
        /// XML text of obj (of its run-time type, so an interface may be given as T), declared in the
        /// given encoding, without namespace declarations.
        /// </summary>
        public static string Serialize<T>(T obj, Encoding encoding)
        {
            var ser = new XmlSerializer(obj.GetType());
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            using (var mem = new MemoryStream())
            {
                using (var w = XmlWriter.Create(mem, new XmlWriterSettings { Encoding = encoding, Indent = true }))
                {
                    ser.Serialize(w, obj, ns);
                }
                string s = encoding.GetString(mem.ToArray());
                // The writer puts the encoding's preamble in front; the text is handed back without it.
                return s.TrimStart('\uFEFF');
            }
        }
    }
}
