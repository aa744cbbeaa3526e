/*
 * Plain settings holders for extended message boxes: a base class with a title, a message and a
 * trace event type, and two subclasses that each add a Details string.
 */
using System.Windows.Forms;

namespace LorreNor.Uc
{
    internal class ExtendedMessageBoxInfoSettings
    {
        public string Title;
        public string Message;
        public System.Diagnostics.TraceEventType EventType;
    }

    internal class ExtendedMessageBoxEventSettings : ExtendedMessageBoxInfoSettings
    {
        public string Details;
    }

    internal class ExtendedMessageBoxAskPeriodSettings : ExtendedMessageBoxInfoSettings
    {
        public string Details;
    }
}
