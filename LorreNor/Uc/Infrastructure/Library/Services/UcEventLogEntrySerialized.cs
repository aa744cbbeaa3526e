/*
 * Pairs a log entry with its serialized XML text, letting the truncation predicate measure each
 * entry's size without serializing it again.
 */
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    internal class UcEventLogEntrySerialized
    {
        public UcEventLogEntrySerialized(UcEventLogEntrySerializableData entry, string xml)
        {
            Entry = entry;
            XmlText = xml;
        }

        public UcEventLogEntrySerializableData Entry { get; private set; }

        public string XmlText { get; private set; }
    }
}
