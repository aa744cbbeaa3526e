/*
 * Provider part metadata that adds the contract type to named metadata.
 */
using System;

namespace LorreNor.Shared
{
    public interface IProviderMetadata : INamedComposablePartMetadata
    {
        Type Contract { get; }
    }
}
