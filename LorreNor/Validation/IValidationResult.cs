/*
 * Disposable outcome of a validation: validity, collected errors, and creation of scopes that
 * write to a given log. It keeps info per validated subject that can be looked up, listed,
 * released or cleared, and renders a result message.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.Validation
{
    public interface IValidationResult : IDisposable
    {
        bool IsValid { get; }
        bool CollectErrorMessages { get; }
        IList<ValidationErrorException> Errors { get; }
        IValidationScope Create(IValidationLog log, string scopeDescription, object subject, string subjectDescription = null);
        bool TryGetSubjectInfo(object subject, out IValidationSubjectInfo subjectInfo);
        ICollection<IValidationSubjectInfo> GetAllSubjects();
        void ReleaseRetainedSubjects();
        void ClearSubjects();
        string GetResultMessage();
    }
}
