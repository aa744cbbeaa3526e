/*
 * Untyped and typed factory contracts that create a provider from its id string.
 */
namespace LorreNor.Shared
{
    public interface IProviderFactory
    {
        object CreateInstance(string providerId);
    }

    public interface IProviderFactory<TProviderType> : IProviderFactory
    {
        new TProviderType CreateInstance(string providerId);
    }
}
