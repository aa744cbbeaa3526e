using System;

namespace LorreNor.Shared
{
    /// <summary>
    /// Provides methods to add and extract a private service.
    /// </summary>
    /// <remarks>Typically, this interface should not be used in the "external" code.</remarks>
    internal interface IPrivateServiceCollection
    {
        #region Add private service
        /// <summary>
        /// Adds service to the private services.
        /// </summary>
        /// <param name="serviceType">A type of service.</param>
        /// <param name="serviceInstance">An instance of service.</param>
		void AddPrivate(Type serviceType, object serviceInstance);

        /// <summary>
        /// Adds service to the private services.
        /// </summary>
        /// <typeparam name="TService">A type of service</typeparam>
        /// <param name="serviceInstance">An instance of service.</param>
        void AddPrivate<TService>(TService serviceInstance);
        #endregion

        #region Get private service
        /// <summary>
        /// Returns the service associated with the specified service type.
        /// </summary>
        /// <param name="serviceType">The type of service.</param>
        object GetPrivate(Type serviceType);

        /// <summary>
        /// Returns the service associated with the specified service type.
        /// </summary>
        /// <typeparam name="TService">The type of service.</typeparam>
		TService GetPrivate<TService>();

        /// <summary>
        /// Returns the service associated with the specified service type.
        /// </summary>
        /// <param name="serviceType">The type of service.</param>
		bool TryGetPrivate(Type serviceType, out object serviceInstance);

        /// <summary>
        /// Returns the service associated with the specified service type.
        /// </summary>
        /// <typeparam name="TService">The type of service.</typeparam>
		bool TryGetPrivate<TService>(out TService serviceInstance);
        #endregion
    }

   }
