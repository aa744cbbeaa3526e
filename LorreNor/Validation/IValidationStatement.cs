/*
 * One validation message with its subject, text, event log entry level, optional exception and
 * owning scope. Subject and scope carry the realtime monitoring ignore attribute.
 */
using System;
using LorreNor.Instrumentation;
using System.Diagnostics;

namespace LorreNor.Validation
{
    public interface IValidationStatement
    {
        [RealtimeMonitoringIgnore]
        IValidationSubjectInfo ValidationSubject { get; }
        string ValidationMessage { get; }
        EventLogEntryType EntryType { get; }
        Exception Exception { get; }
        [RealtimeMonitoringIgnore]
        IValidationScope ValidationScope { get; }
    }
}
