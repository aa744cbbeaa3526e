/*
 * Forms one node in the validation tree of a ValidationResult. CreateChild builds children that
 * share the parent's result and log and inherit its subject unless they are given their own. Every
 * AddErrorMessage, AddWarningMessage and AddInfoMessage overload ends in Add. Add picks the
 * subject, increments the counters, attaches the statement to the subject, registers it with the
 * result and forwards it to the log. Totals over the subtree are recomputed recursively on each
 * call. Only a root scope ends the log session, and only once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LorreNor.Validation
{
    /// <summary>
    /// Область проверки в дереве ValidationResult: считает свои ошибки и предупреждения,
    /// передаёт сообщения в журнал (IValidationLog) и в результат.
    /// </summary>
    internal sealed class ValidationScope : IValidationScope
    {
        private readonly ValidationResult result;
        private readonly ValidationScope parent;
        private readonly IValidationLog log;
        private readonly string description;
        private readonly ValidationSubjectInfo subjectInfo;
        /// <summary>
        /// Filled only by CreateChild and never pruned, so the totals cover every child ever
        /// created.
        /// </summary>
        private readonly List<IValidationScope> childs = new List<IValidationScope>();
        /// <summary>
        /// Makes Dispose idempotent, so EndValidation reaches the log at most once.
        /// </summary>
        private bool disposed;

        public ValidationScope(ValidationResult result, ValidationScope parent, IValidationLog log, string description, ValidationSubjectInfo subjectInfo)
        {
            this.result = result;
            this.parent = parent;
            this.log = log;
            this.description = description;
            this.subjectInfo = subjectInfo;
        }

        public IValidationSubjectInfo SubjectInfo { get { return this.subjectInfo; } }
        public IValidationScope Parent { get { return this.parent; } }
        public string Description { get { return this.description; } }
        public bool IsRoot { get { return this.parent == null; } }
        /// <summary>
        /// Counts only messages added directly to this scope; GetTotalErrors adds in the
        /// descendants.
        /// </summary>
        public int ErrorCounter { get; private set; }
        public int WarningCounter { get; private set; }
        /// <summary>
        /// Covers the whole subtree: a child holding one error makes its parent invalid even when
        /// the parent's own ErrorCounter is zero.
        /// </summary>
        public bool IsValid { get { return this.GetTotalErrors() == 0; } }
        public bool HasChilds { get { return this.childs.Count > 0; } }
        public ICollection<IValidationScope> Childs { get { return this.childs; } }
        public IValidationResult Result { get { return this.result; } }
        public IValidationLog Log { get { return this.log; } }
        public object LogStateCell { get; set; }

        public int GetTotalErrors()
        {
            // Depth-first sum: a scope with 1 error whose two children hold 2 and 0 returns 3.
            int total = this.ErrorCounter;
            foreach (IValidationScope child in this.childs)
                total += child.GetTotalErrors();
            return total;
        }

        public int GetTotalWarnings()
        {
            int total = this.WarningCounter;
            foreach (IValidationScope child in this.childs)
                total += child.GetTotalWarnings();
            return total;
        }

        /// <summary>
        /// Both shorter overloads pass null, so the child inherits this scope's subject.
        /// </summary>
        public IValidationScope CreateChild(string scopeDescription) => this.CreateChild(scopeDescription, null, null);

        public IValidationScope CreateChild(string scopeDescription, object subject) => this.CreateChild(scopeDescription, subject, null);

        public IValidationScope CreateChild(string scopeDescription, object subject, string subjectDescription)
        {
            // With no subject the child reuses the parent's info, so its messages count toward the
            // parent's subject. An object goes through the result's shared registry, which creates
            // the info on first sight.
            ValidationSubjectInfo info = (subject == null) ? this.subjectInfo : this.result.GetSubjectInfo(subject, subjectDescription);
            // The child shares the log but does not call BeginValidation; only Create in
            // ValidationResult opens a session.
            ValidationScope child = new ValidationScope(this.result, this, this.log, scopeDescription, info);
            this.childs.Add(child);
            return child;
        }

        private void Add(EventLogEntryType entryType, IValidationSubjectInfo messageSubjectInfo, Exception ex, string message)
        {
            // An explicit subject in the message wins over the scope's own; both may be null.
            IValidationSubjectInfo subject = messageSubjectInfo ?? this.subjectInfo;
            ValidationStatement statement = new ValidationStatement(this, subject, entryType, message, ex);
            // Information messages change neither counter.
            if (entryType == EventLogEntryType.Error)
                this.ErrorCounter++;
            else if (entryType == EventLogEntryType.Warning)
                this.WarningCounter++;
            // Only the concrete ValidationSubjectInfo records the statement. Any other
            // IValidationSubjectInfo still reaches the result, but with a null info, so its Errors
            // entry carries no subject.
            ValidationSubjectInfo info = subject as ValidationSubjectInfo;
            if (info != null)
                info.Add(statement);
            // The counters are incremented before Register, so a log or result that reads them
            // already sees this message.
            this.result.Register(this, statement, info);
            // The log receives the message after the result has it, so the result's counts and
            // Errors include the message before AddMessage is called.
            if (this.log != null)
                this.log.AddMessage(this, statement);
        }

        /// <summary>
        /// The format overloads call string.Format before Add. A malformed format therefore throws,
        /// and nothing is counted, stored or logged.
        /// </summary>
        public void AddErrorMessage(string message) => this.Add(EventLogEntryType.Error, null, null, message);
        public void AddErrorMessage(string format, object args) => this.Add(EventLogEntryType.Error, null, null, string.Format(format, args));
        public void AddErrorMessage(string format, params object[] args) => this.Add(EventLogEntryType.Error, null, null, string.Format(format, args));
        public void AddErrorMessage(Exception ex, string message) => this.Add(EventLogEntryType.Error, null, ex, message);
        public void AddErrorMessage(Exception ex, string format, object args) => this.Add(EventLogEntryType.Error, null, ex, string.Format(format, args));
        public void AddErrorMessage(Exception ex, string format, params object[] args) => this.Add(EventLogEntryType.Error, null, ex, string.Format(format, args));
        public void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, string message) => this.Add(EventLogEntryType.Error, messageSubjectInfo, null, message);
        public void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, string format, object args) => this.Add(EventLogEntryType.Error, messageSubjectInfo, null, string.Format(format, args));
        public void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, string format, params object[] args) => this.Add(EventLogEntryType.Error, messageSubjectInfo, null, string.Format(format, args));
        public void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string message) => this.Add(EventLogEntryType.Error, messageSubjectInfo, ex, message);
        public void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, object args) => this.Add(EventLogEntryType.Error, messageSubjectInfo, ex, string.Format(format, args));
        public void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, params object[] args) => this.Add(EventLogEntryType.Error, messageSubjectInfo, ex, string.Format(format, args));

        /// <summary>
        /// The text is passed through without string.Format, so braces in it stay literal.
        /// </summary>
        public void AddWarningMessage(string format) => this.Add(EventLogEntryType.Warning, null, null, format);
        public void AddWarningMessage(string format, object args) => this.Add(EventLogEntryType.Warning, null, null, string.Format(format, args));
        public void AddWarningMessage(string format, params object[] args) => this.Add(EventLogEntryType.Warning, null, null, string.Format(format, args));
        public void AddWarningMessage(Exception ex, string message) => this.Add(EventLogEntryType.Warning, null, ex, message);
        public void AddWarningMessage(Exception ex, string format, object args) => this.Add(EventLogEntryType.Warning, null, ex, string.Format(format, args));
        public void AddWarningMessage(Exception ex, string format, params object[] args) => this.Add(EventLogEntryType.Warning, null, ex, string.Format(format, args));
        public void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, string message) => this.Add(EventLogEntryType.Warning, messageSubjectInfo, null, message);
        public void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, string format, object args) => this.Add(EventLogEntryType.Warning, messageSubjectInfo, null, string.Format(format, args));
        public void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, string format, params object[] args) => this.Add(EventLogEntryType.Warning, messageSubjectInfo, null, string.Format(format, args));
        public void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string message) => this.Add(EventLogEntryType.Warning, messageSubjectInfo, ex, message);
        public void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, object args) => this.Add(EventLogEntryType.Warning, messageSubjectInfo, ex, string.Format(format, args));
        public void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, params object[] args) => this.Add(EventLogEntryType.Warning, messageSubjectInfo, ex, string.Format(format, args));

        /// <summary>
        /// Information messages are logged and kept among the result's statements but are counted
        /// nowhere.
        /// </summary>
        public void AddInfoMessage(string message) => this.Add(EventLogEntryType.Information, null, null, message);
        public void AddInfoMessage(string format, object args) => this.Add(EventLogEntryType.Information, null, null, string.Format(format, args));
        public void AddInfoMessage(string format, params object[] args) => this.Add(EventLogEntryType.Information, null, null, string.Format(format, args));
        public void AddInfoMessage(Exception ex, string message) => this.Add(EventLogEntryType.Information, null, ex, message);
        public void AddInfoMessage(Exception ex, string format, object args) => this.Add(EventLogEntryType.Information, null, ex, string.Format(format, args));
        public void AddInfoMessage(Exception ex, string format, params object[] args) => this.Add(EventLogEntryType.Information, null, ex, string.Format(format, args));
        public void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, string message) => this.Add(EventLogEntryType.Information, messageSubjectInfo, null, message);
        public void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, string format, object args) => this.Add(EventLogEntryType.Information, messageSubjectInfo, null, string.Format(format, args));
        public void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, string format, params object[] args) => this.Add(EventLogEntryType.Information, messageSubjectInfo, null, string.Format(format, args));
        public void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string message) => this.Add(EventLogEntryType.Information, messageSubjectInfo, ex, message);
        public void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, object args) => this.Add(EventLogEntryType.Information, messageSubjectInfo, ex, string.Format(format, args));
        public void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, params object[] args) => this.Add(EventLogEntryType.Information, messageSubjectInfo, ex, string.Format(format, args));
        public void Dispose()
        {
            // Repeated calls do nothing. For a child scope Dispose only sets the flag.
            if (this.disposed)
                return;
            this.disposed = true;
            if (this.IsRoot && this.log != null)
                this.log.EndValidation(this);
        }
    }
}
