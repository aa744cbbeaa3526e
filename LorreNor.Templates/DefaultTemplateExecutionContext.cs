/*
 * Holds the inputs of one template run: a template address, a data context and a silent-execution
 * flag, all fixed at construction and rejected when null, plus a validation scope attached
 * afterwards. SetValidationScope sets the scope once and throws if one is already set, while
 * ReplaceValidationScope swaps it unconditionally and hands back the previous one. The scope is
 * excluded from binary serialization, so a deserialized copy starts with no scope.
 */
using System;

using LorreNor.Shared;
using LorreNor.Validation;

namespace LorreNor.Templates
{

    [Serializable]
    public sealed class DefaultTemplateExecutionContext : ITemplateExecutionContext
    {
        [NonSerialized]
        private IValidationScope validationScope;

        public DefaultTemplateExecutionContext(Uri templateAddress, IDataContext executionContext, bool silentExecution)
        {
            ExecutionContext = executionContext ?? throw new ArgumentNullException(nameof(executionContext));
            TemplateAddress = templateAddress ?? throw new ArgumentNullException(nameof(templateAddress));
            SilentExecution = silentExecution;
        }

        public Uri TemplateAddress { get; private set; }

        public bool SilentExecution { get; private set; }

        public IValidationScope ValidationScope => validationScope;

        public IDataContext ExecutionContext { get; private set; }

        public void SetValidationScope(IValidationScope pValidationScope)
        {
            if (ValidationScope != null) throw new InvalidOperationException("Скоп проверок уже инициализирован.");

            validationScope = pValidationScope ?? throw new ArgumentNullException(nameof(pValidationScope));
        }

        public IValidationScope ReplaceValidationScope(IValidationScope pValidationScope)
        {
            // The previous scope is returned, null when none was set yet.
            var result = validationScope;

            validationScope = pValidationScope ?? throw new ArgumentNullException(nameof(pValidationScope));

            return result;
        }
    }

}
