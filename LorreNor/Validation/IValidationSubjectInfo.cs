/*
 * Per-subject validation summary: owning result, subject reference as an object, validity,
 * counters, description and result message.
 */
namespace LorreNor.Validation
{
    public interface IValidationSubjectInfo
    {
        IValidationResult ValidationResult { get; }
        object SubjectWeakReference { get; }
        bool IsValid { get; }
        int ErrorCounter { get; }
        int WarningCounter { get; }
        string Description { get; }
        string SubjectValidationResultMessage { get; }
    }
}
