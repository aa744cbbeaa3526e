using System;
using LorreNor.Validation;

namespace LorreNor.Templates
{
    /// <summary>
    /// The state an asynchronous order execution carries (IAsyncResult.AsyncState): the engine that
    /// runs it, the caller's services, and where its messages go.
    /// </summary>
    public interface IDistributedExecuteOrderAsyncState
    {
        IDistributedTemplateEngineService DistributedTemplateEngine { get; }

        IServiceProvider ServiceProvider { get; }

        IValidationResult ValidationResult { get; }
    }
}
