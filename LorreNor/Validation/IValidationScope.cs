/*
 * A disposable node in a validation tree. Each scope has a parent unless it is the root, children
 * made through CreateChild, the result and log it reports to, and its own error and warning
 * counters. Messages come at three levels: error, warning and info. Each is either general or for
 * a given subject info, as text, a format with one argument or a params array, with or without an
 * exception. LogStateCell is a settable object slot with no typed meaning in this contract.
 */
using LorreNor.Instrumentation;
using System;
using System.Collections.Generic;

namespace LorreNor.Validation
{
    public interface IValidationScope : IDisposable
    {
        IValidationSubjectInfo SubjectInfo { get; }
        IValidationScope Parent { get; }
        string Description { get; }
        bool IsRoot { get; }
        int ErrorCounter { get; }
        int WarningCounter { get; }
        bool IsValid { get; }
        bool HasChilds { get; }
        ICollection<IValidationScope> Childs { get; }
        IValidationResult Result { get; }
        IValidationLog Log { get; }
        object LogStateCell { get; set; }
        /// <summary>
        /// Totals are methods, separate from the ErrorCounter and WarningCounter properties of this
        /// scope.
        /// </summary>
        int GetTotalErrors();
        int GetTotalWarnings();
        /// <summary>
        /// Three overloads create a child from a description alone, with a subject, or with a
        /// subject and its description.
        /// </summary>
        IValidationScope CreateChild(string scopeDescription);
        IValidationScope CreateChild(string scopeDescription, object subject);
        IValidationScope CreateChild(string scopeDescription, object subject, string subjectDescription);

        // общие сообщения
        void AddErrorMessage(string message);
        /// <summary>
        /// Overload choice follows C# rules. AddErrorMessage("x {0}", 5) binds to the single object
        /// overload. An object[] argument binds to the params overload in normal form, so its
        /// elements become separate format items.
        /// </summary>
        void AddErrorMessage(string format, object args);
        void AddErrorMessage(string format, params object[] args);
        /// <summary>
        /// Exception overloads put the exception before the message text or format.
        /// </summary>
        void AddErrorMessage(Exception ex, string message);
        void AddErrorMessage(Exception ex, string format, object args);
        void AddErrorMessage(Exception ex, string format, params object[] args);

        // сообщения по субъекту
        void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, string message);
        void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, string format, object args);
        void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, string format, params object[] args);
        void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string message);
        void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, object args);
        void AddErrorMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, params object[] args);

        /// <summary>
        /// This single-string overload names its parameter format, not message as for errors and
        /// info, so a named argument must use format here.
        /// </summary>
        void AddWarningMessage(string format);
        void AddWarningMessage(string format, object args);
        void AddWarningMessage(string format, params object[] args);
        void AddWarningMessage(Exception ex, string message);
        void AddWarningMessage(Exception ex, string format, object args);
        void AddWarningMessage(Exception ex, string format, params object[] args);

        /// <summary>
        /// Warning overloads for a given subject info, in the same shapes as the error ones.
        /// </summary>
        void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, string message);
        void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, string format, object args);
        void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, string format, params object[] args);
        void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string message);
        void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, object args);
        void AddWarningMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, params object[] args);

        /// <summary>
        /// Info overloads follow the same text, format and exception shapes as the error overloads.
        /// </summary>
        void AddInfoMessage(string message);
        void AddInfoMessage(string format, object args);
        void AddInfoMessage(string format, params object[] args);
        void AddInfoMessage(Exception ex, string message);
        void AddInfoMessage(Exception ex, string format, object args);
        void AddInfoMessage(Exception ex, string format, params object[] args);

        /// <summary>
        /// Info overloads for a given subject info.
        /// </summary>
        void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, string message);
        void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, string format, object args);
        void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, string format, params object[] args);
        void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string message);
        void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, object args);
        void AddInfoMessage(IValidationSubjectInfo messageSubjectInfo, Exception ex, string format, params object[] args);
    }
}
