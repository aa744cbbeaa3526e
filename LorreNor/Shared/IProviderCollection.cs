using System.Collections;
using System.Collections.Generic;
using System;

namespace LorreNor.Shared
{
    /// <summary>
    /// Provides methods for working with a collection of providers,
    /// </summary>
	public interface IProviderCollection : IEnumerable
    {
        #region Container
        /// <summary>
        /// Adds the specified container to the provider collection.
        /// </summary>
        /// <param name="container">A provider.</param>
        void AddContainer(IProviderContainer container);
        #endregion

        #region Add provider

        /// <summary>
        /// Adds a new instance.
        /// </summary>
        void Add(string key, object provider);

        /// <summary>
        /// Adds a provider type, provider instances prior to the first addressing him to the collection.
        /// </summary>
        void AddNew(string key, System.Type providerType);

        /// <summary>
        /// Adds a type of provider for creating an instance on the first contact address of the provider to the collection.
        /// </summary>
        void AddOnDemand(string key, System.Type providerType);

        /// <summary>
        /// Adds a provider type, provider instances prior to the first addressing him to the collection.
        /// </summary>
        void AddOnDemand(string key, FactoryHandler factoryHandler);

        /// <summary>
        /// data is passed to factoryHandler when the provider is created on demand.
        /// </summary>
        void AddOnDemand(string key, ParameterizedFactoryHandler factoryHandler, object data);
        #endregion

        #region Remove Provider

        /// <summary>
        /// Removes the provider from the collection by key.
        /// </summary>
        void Remove(string key);

        /// <summary>
        /// Removes all instances of providers from the collection.
        /// </summary>
        void Clear();
        #endregion

        #region Get Provider
        /// <summary>
        /// Gets the provider by key from the collection.
        /// </summary>
        object Get(string key);

        /// <summary>
        /// Gets the provider by key from the collection.
        /// </summary>
        /// <param name="key">Provider key in the collection.</param>
        /// <param name="provider">The provider to search for in the collection.</param>
        /// <returns>true if the collection includes a provider with the key <paramref name="key"/>; otherwise, false.</returns>
		bool TryGet(string key, out object provider);

        /// <summary>
        /// Returns a complete collection.
        /// </summary>
        IEnumerable GetAll();

        /// <summary>
        /// Returns a collection of keys of all providers.
        /// </summary>
        /// <returns>Collection of keys.</returns>
        ICollection<string> GetKeys();

        #endregion

        /// <summary>
        /// Determines whether the collection contains a provider with specified key.
        /// </summary>
        /// <param name="key">Provider key in the collection.</param>
        /// <returns>true if the collection includes a provider with the key <paramref name="key"/>; otherwise, false.</returns>
        bool Contains(string key);

        #region DefaultKey
        /// <summary>
        /// Sets the new provider default, the key for which it is passed as a parameter.
        /// </summary>
        /// <param name="key">The key of the provider to set as default.</param>
        void SetDefaultKey(string key);

        /// <summary>
        /// Removes the default tag from all providers of this collection.
        /// </summary>
        void ClearDefaultKey();

        /// <summary>
        /// Returns the key of the default provider.
        /// </summary>
        /// <returns>The key of the provider that is set as default. If there is no default key, returns <c>null</c>.</returns>
        string GetDefaultKey();
        #endregion

        #region Get Default
        /// <summary>
        /// Returns default provider, if one is set, or <c>null</c> if such has not been found.
        /// </summary>
        /// <remarks>The default provider must be explicitly set. </remarks>
        object GetDefault();

        /// <summary>
        /// Returns the default provider if it exists, otherwise <c>null</c>.
        /// </summary>
        /// <param name="provider">The default provider, if there is one; otherwise is <c>null</c>.</param>
        /// <returns>An indication whether one exists.</returns>
        bool TryGetDefault(out object provider);
        #endregion

        /// <summary>
        /// Gets the type of providers.
        /// </summary>
        System.Type ProviderType { get; }

        /// <summary>
        /// Gets the number of providers in the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the version of collection. 
        /// </summary>
        /// <remarks>The version is increased with each data modification in collection.</remarks>
        long Version { get; }

        /// <summary>
        /// Determines wheter the collection is <see cref="SetIsReadOnly">read-only</see>.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Determines whether the collection was <see cref="Remove">removed</see>.
        /// </summary>        
        bool IsRemoved { get; }

        /// <summary>
        /// Provides access to update locking.
        /// </summary>
        object LockObject { get; }

        /// <summary>
        /// Sets the collection to "read-only state".
        /// </summary>
        /// <remarks>Modification of this collection will lead to an exception.</remarks>
        void SetIsReadOnly();
    }
}
