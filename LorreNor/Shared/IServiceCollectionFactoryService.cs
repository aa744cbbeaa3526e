/*
 * Factory contract for service collections, optionally built with a policy container. Its Obsolete
 * attribute has error set, so any reference to it fails the build.
 */
using System;

namespace LorreNor.Shared
{
    [Obsolete("Данный контракт устарел и будет удален в последующих версиях", true)]
    public interface IServiceCollectionFactoryService
    {
        IServiceCollection CreateServiceCollection();
        IServiceCollection CreateServiceCollection(IPolicyContainer policyContainer);
    }
}
