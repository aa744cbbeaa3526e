/*
 * Collects the outcome of a validation run. Create makes root scopes, and every scope reports each
 * message back through Register. Register keeps every statement, counts errors for IsValid and,
 * when enabled, copies each error into Errors. Subjects are shared by all scopes of this result
 * and are matched by reference identity. Dispose drops the strong holds so subjects live on only
 * through weak references. GetResultMessage joins the texts of the error and warning statements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace LorreNor.Validation
{
    /// <summary>
    /// Результат проверки: дерево областей (IValidationScope), сообщения и сведения о субъектах.
    /// collectErrorMessages = true: каждое сообщение об ошибке сохраняется в Errors.
    /// </summary>
    public class ValidationResult : IValidationResult
    {
        private readonly bool collectErrorMessages;
        private readonly List<ValidationErrorException> errors = new List<ValidationErrorException>();
        private readonly List<ValidationSubjectInfo> subjects = new List<ValidationSubjectInfo>();
        private readonly List<IValidationStatement> statements = new List<IValidationStatement>();
        /// <summary>
        /// Counts Error statements from every scope of this result; warnings and information never
        /// change IsValid.
        /// </summary>
        private int errorCounter;

        public ValidationResult(bool collectErrorMessages)
        {
            this.collectErrorMessages = collectErrorMessages;
        }

        public bool IsValid
        {
            get { return this.errorCounter == 0; }
        }

        public bool CollectErrorMessages
        {
            get { return this.collectErrorMessages; }
        }

        public IList<ValidationErrorException> Errors
        {
            get { return this.errors; }
        }

        public IValidationScope Create(IValidationLog log, string scopeDescription, object subject, string subjectDescription = null)
        {
            // A root scope has a null parent. Its subject info comes from the shared list, so two
            // roots for the same object share one info and its counters.
            ValidationScope scope = new ValidationScope(this, null, log, scopeDescription, this.GetSubjectInfo(subject, subjectDescription));
            // The log is optional. BeginValidation runs before the caller gets the scope; the
            // matching EndValidation is called by the root scope's Dispose.
            if (log != null)
                log.BeginValidation(scope);
            return scope;
        }

        public bool TryGetSubjectInfo(object subject, out IValidationSubjectInfo subjectInfo)
        {
            // A null subject is never looked up and returns false; a subject that was released and
            // then collected is no longer found either.
            subjectInfo = (subject == null) ? null : this.FindSubject(subject);
            return subjectInfo != null;
        }

        public ICollection<IValidationSubjectInfo> GetAllSubjects()
        {
            // Builds a new list on each call, so changing it does not affect the stored subjects.
            return this.subjects.ConvertAll(s => (IValidationSubjectInfo)s);
        }

        public void ReleaseRetainedSubjects()
        {
            // Keeps every entry and only drops its strong reference; counters and messages stay
            // readable.
            foreach (ValidationSubjectInfo info in this.subjects)
                info.Release();
        }

        public void ClearSubjects()
        {
            // Later lookups create fresh infos with zero counters, even for objects seen before.
            this.subjects.Clear();
        }

        public string GetResultMessage()
        {
            StringBuilder sb = new StringBuilder();
            foreach (IValidationStatement statement in this.statements)
            {
                // Information statements are skipped, so a run that holds only information
                // messages yields an empty string.
                if (statement.EntryType != EventLogEntryType.Error && statement.EntryType != EventLogEntryType.Warning)
                    continue;
                // A separator goes only between entries: an error "A" followed by a warning "B"
                // gives "A", a newline, then "B", with no trailing newline.
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.Append(statement.ValidationMessage);
            }
            return sb.ToString();
        }

        public void Dispose()
        {
            // Only releases subjects; statements, Errors and the error count remain.
            this.ReleaseRetainedSubjects();
        }

        internal ValidationSubjectInfo GetSubjectInfo(object subject, string subjectDescription)
        {
            if (subject == null)
                return null;
            // Only the first description given for an object is kept; later calls pass a
            // description that is ignored.
            ValidationSubjectInfo info = this.FindSubject(subject);
            if (info == null)
            {
                info = new ValidationSubjectInfo(this, subject, subjectDescription);
                this.subjects.Add(info);
            }
            return info;
        }

        private ValidationSubjectInfo FindSubject(object subject)
        {
            // A linear scan by reference, so two equal but distinct objects get separate infos.
            return this.subjects.Find(s => ReferenceEquals(s.Subject, subject));
        }

        internal void Register(ValidationScope scope, IValidationStatement statement, ValidationSubjectInfo subjectInfo)
        {
            // Every statement is kept whatever its type; GetResultMessage filters them later.
            this.statements.Add(statement);
            if (statement.EntryType == EventLogEntryType.Error)
            {
                this.errorCounter++;
                if (this.collectErrorMessages)
                {
                    // The subject is null when the scope has no info or when the released object
                    // has already been collected.
                    object subject = (subjectInfo == null) ? null : subjectInfo.Subject;
                    string subjectDescription = (subjectInfo == null) ? null : subjectInfo.Description;
                    this.errors.Add(new ValidationErrorException(statement.ValidationMessage, statement.Exception, scope.Description, subjectDescription, subject));
                }
            }
        }
    }
}
