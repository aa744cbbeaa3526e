/*
 * Contract for a disposable print control that is initialized from a service provider.
 */
using System;

using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.CorLib.Uc.Infrastructure.Layout
{
    /// <summary>
    /// Контрол печати
    /// </summary>
    internal interface IPrintServiceControl : IDisposable
    {
        void Initialize(IServiceProvider serviceProvider);
    }
}
