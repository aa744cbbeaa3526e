/*
 * Pairs a built XmlDocument with the hash computed when building finished; both are fixed at
 * construction.
 */
using System.Xml;

namespace LanneTra.Configuration.Inventory
{
    sealed class RichXmlDocument
    {
        public readonly XmlDocument Document;
        public readonly string Hash;

        public RichXmlDocument(XmlDocument document, string hash)
        {
            this.Document = document;
            this.Hash = hash;
        }
    }
}
