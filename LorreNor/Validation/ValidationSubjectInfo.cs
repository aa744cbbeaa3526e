/*
 * Tracks one validated object for a ValidationResult. Until Release it holds both a strong and a
 * weak reference. Afterwards only the weak one remains, so the object can be collected. Add is fed
 * by ValidationScope; it counts errors and warnings and appends each message text.
 */
using System;
using System.Text;

namespace LorreNor.Validation
{
    /// <summary>
    /// Сведения о проверяемом субъекте в ValidationResult. Субъект удерживается до
    /// ReleaseRetainedSubjects, после — только слабой ссылкой.
    /// </summary>
    internal sealed class ValidationSubjectInfo : IValidationSubjectInfo
    {
        private readonly IValidationResult result;
        private readonly WeakReference weakReference;
        private readonly StringBuilder messages = new StringBuilder();
        /// <summary>
        /// The strong hold that keeps the object alive; set to null by Release.
        /// </summary>
        private object retained;
        /// <summary>
        /// Fixed at creation; later lookups for the same object keep this description.
        /// </summary>
        private string description;

        public ValidationSubjectInfo(IValidationResult result, object subject, string description)
        {
            this.result = result;
            this.retained = subject;
            this.weakReference = new WeakReference(subject);
            this.description = description;
        }

        public IValidationResult ValidationResult { get { return this.result; } }
        public object SubjectWeakReference { get { return this.weakReference; } }
        public bool IsValid { get { return this.ErrorCounter == 0; } }
        public int ErrorCounter { get; private set; }
        public int WarningCounter { get; private set; }
        public string Description { get { return this.description; } }
        public string SubjectValidationResultMessage { get { return this.messages.ToString(); } }

        /// <summary>
        /// Before Release this is always the object; afterwards it is null once the garbage
        /// collector has reclaimed it.
        /// </summary>
        internal object Subject { get { return this.retained ?? this.weakReference.Target; } }

        internal void Release()
        {
            this.retained = null;
        }

        internal void Add(IValidationStatement statement)
        {
            // Information messages change neither counter but are still appended below.
            if (statement.EntryType == System.Diagnostics.EventLogEntryType.Error)
                this.ErrorCounter++;
            else if (statement.EntryType == System.Diagnostics.EventLogEntryType.Warning)
                this.WarningCounter++;
            // Entries are joined by newlines with no trailing one; unlike GetResultMessage,
            // information texts are included.
            if (this.messages.Length > 0)
                this.messages.AppendLine();
            this.messages.Append(statement.ValidationMessage);
        }
    }
}
