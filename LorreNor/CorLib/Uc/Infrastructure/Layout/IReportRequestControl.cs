/*
 * Contract for a disposable report request control initialized from a service provider.
 */
using System;

namespace LorreNor.CorLib.Uc.Infrastructure.Layout
{
    internal interface IReportRequestControl : IDisposable
    {
        void Initialize(IServiceProvider serviceProvider);
    }
}
