/*
 * The service hands out an overview processor. The processor builds one ObjectOverview from a
 * value through a try-style call, or splits a value into a sequence of overviews.
 */
using System.Collections.Generic;

namespace LorreNor.GenericPlatform.Automation
{
    /// <summary>Обработчик обзора объектов.</summary>
    internal interface IObjectOverviewProcessor
    {
        bool MakeOverview(object inValue, out ObjectOverview outValue);
        IEnumerable<ObjectOverview> Decompose(object inValue);
    }

    /// <summary>Сервис обработки объектов.</summary>
    internal interface IObjectProcessorService
    {
        IObjectOverviewProcessor GetOverviewProcessor();
    }
}
