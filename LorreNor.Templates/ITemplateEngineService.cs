/*
 * Contract for opening a template by address and executing one from an execution context, each
 * call receiving a policy container and service provider.
 */
using System;

using LorreNor.Shared;

namespace LorreNor.Templates
{
    public interface ITemplateEngineService
    {
        ITemplateType OpenTemplate(
            IPolicyContainer policyContainer,
            IServiceProvider serviceProvider,
            Uri address);

        ITemplateExecutionResult ExecuteTemplate(
            IPolicyContainer policyContainer,
            IServiceProvider serviceProvider,
            ITemplateExecutionContext executionContext);
    }
}
