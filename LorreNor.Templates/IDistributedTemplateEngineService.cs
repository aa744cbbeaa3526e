/*
 * Contract for a disposable service that runs composite template orders, synchronously or through
 * the Begin/End asynchronous pattern, and opens templates by address for a named context and set
 * of sites.
 */
using System;

using LorreNor.Validation;

namespace LorreNor.Templates
{
    public interface IDistributedTemplateEngineService : IDisposable
    {
        bool IsDisposed { get; }

        bool TryExecuteOrder(
            IServiceProvider serviceProvider,
            Uri packComposerAddress,
            IValidationResult validationResult,
            TemplateEngineCompositeOrder order,
            string contextName,
            string[] sites);


        IAsyncResult BeginExecuteOrder(
            AsyncCallback callback,
            IServiceProvider serviceProvider,
            Uri packComposerAddress,
            IValidationResult validationResult,
            TemplateEngineCompositeOrder order,
            string contextName,
            string[] sites);


        /// <summary>
        /// Completes a BeginExecuteOrder call, returning its success flag and the order it ran.
        /// </summary>
        bool EndExecuteOrder(
            IAsyncResult asyncResult,
            out TemplateEngineCompositeOrder order);

        ITemplateType OpenTemplate(
            IServiceProvider serviceProvider,
            Uri address,
            string contextName,
            string[] sites);
    }
}
