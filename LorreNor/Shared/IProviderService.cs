/*
 * Registry of provider collections keyed by provider type, with lookups taking a create flag, plus
 * existence checks and removal.
 */
using System;

namespace LorreNor.Shared
{
    public interface IProviderService
    {
        IProviderCollection GetCollection(Type providerType, bool create);
        IProviderCollection<TProvider> GetCollection<TProvider>(bool create) where TProvider : class;
        bool ContainsCollection(Type providerType);
        bool ContainsCollection<TProvider>();
        bool RemoveCollection(Type providerType);
        bool RemoveCollection<TProvider>();
    }
}
