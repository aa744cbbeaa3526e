/*
 * Describes one registered provider slot: its ids, the registered-as and concrete types, access to
 * the instance, and enabled and pending-removal flags. The generic form re-declares typed access
 * to the instance.
 */
using System;

namespace LorreNor.Shared
{
    public interface IProviderContainer
    {
        Guid ContainerId { get; }
        string ProviderId { get; }
        Type RegisterAsType { get; }
        Type ProviderType { get; }
        bool TryGetProvider(out object provider);
        object Provider { get; }

        bool Enabled { get; set; }
        bool WaitRemove { get; }
    }

    public interface IProviderContainer<TRegisterAsType> : IProviderContainer
    {
        bool TryGetProvider(out TRegisterAsType provider);
        TRegisterAsType Provider { get; }
    }
}
