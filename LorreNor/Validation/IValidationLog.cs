/*
 * Receives the start of a validation scope, each of its messages, and its end.
 */
namespace LorreNor.Validation
{
    public interface IValidationLog
    {
        void BeginValidation(IValidationScope scope);
        void AddMessage(IValidationScope scope, IValidationStatement item);
        void EndValidation(IValidationScope scope);
    }
}
