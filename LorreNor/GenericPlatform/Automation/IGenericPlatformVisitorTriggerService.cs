/*
 * Exposes trigger proxies grouped into read-only batches keyed by string, each batch a read-only
 * collection.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform.Automation
{
    /// <summary>Сервис триггеров обхода.</summary>
    internal interface IGenericPlatformVisitorTriggerService
    {
        IReadOnlyDictionary<String, IReadOnlyCollection<TriggerProxy>> TriggerBatches { get; }
    }
}
