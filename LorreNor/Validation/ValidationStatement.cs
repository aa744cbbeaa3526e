/*
 * Holds one immutable validation message: the scope that raised it, its subject, its entry type,
 * its text and an optional exception. Every value is fixed by the constructor.
 */
using System;
using System.Diagnostics;

namespace LorreNor.Validation
{
    /// <summary>
    /// Одно сообщение проверки (ошибка, предупреждение или информация) в области ValidationScope.
    /// </summary>
    internal sealed class ValidationStatement : IValidationStatement
    {
        /// <summary>
        /// The subject is either the one given with the message or the scope's own, and it can be
        /// null; the exception may be null.
        /// </summary>
        public ValidationStatement(IValidationScope scope, IValidationSubjectInfo subject, EventLogEntryType entryType, string message, Exception exception)
        {
            this.ValidationScope = scope;
            this.ValidationSubject = subject;
            this.EntryType = entryType;
            this.ValidationMessage = message;
            this.Exception = exception;
        }

        public IValidationSubjectInfo ValidationSubject { get; }
        public string ValidationMessage { get; }
        public EventLogEntryType EntryType { get; }
        public Exception Exception { get; }
        public IValidationScope ValidationScope { get; }
    }
}
