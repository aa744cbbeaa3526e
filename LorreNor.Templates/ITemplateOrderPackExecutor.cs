/*
 * Runs an array of order items against a template engine service, policies and validation scope,
 * reporting success as a boolean.
 */
using System;

using LorreNor.Shared;
using LorreNor.Validation;

namespace LorreNor.Templates
{

    public interface ITemplateOrderPackExecutor
    {
        bool TryExecute(
            IServiceProvider environment,
            ITemplateEngineService publicTemplateEngine,
            IPolicyContainer policyContainer, 
            IValidationScope validationScope,
            TemplateEngineOrderItem[] order);
    }
}
