namespace LorreNor.Regulations
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Предоставляет информацию о событии, содержащимся в регламенте.
    /// </summary>
    [Serializable]
    public sealed class EventElement : RegulationElement
    {
        /// <summary>
        /// Работы, входящие в данное событие.
        /// </summary>
        public IEnumerable<ActivityElement> InActivities
        {
            // Incoming activities are sibling activities whose end event id equals this event's
            // Id.
            get { return GetTypedChilds<ActivityElement>(ScanScope.InParent, a => a.ToEventId == Id); }
        }

        /// <summary>
        /// Работы, выходящие из данного события.
        /// </summary>
        public IEnumerable<ActivityElement> OutActivities
        {
            // Outgoing activities are siblings that start at this event.
            get { return GetTypedChilds<ActivityElement>(ScanScope.InParent, a => a.FromEventId == Id); }
        }
    }
}
