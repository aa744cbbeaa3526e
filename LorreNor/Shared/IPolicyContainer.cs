using System.Collections.Generic;
using System.Collections;

namespace LorreNor.Shared
{
    /// <summary>
    /// Represents a policy container.
    /// </summary>
    public interface IPolicyContainer : IPolicyContainerBase, IEnumerable<KeyValuePair<System.Type, IPolicyList>>
    {
        /// <summary>
        /// Acquires the specific policy.
        /// </summary>
        IPolicyList<TPolicyInterface> Acquire<TPolicyInterface>() where TPolicyInterface : IPolicy;

        #region Addition

        /// <summary>
        /// Adds a policy list for a policy interface.
        /// </summary>
        void Add<TPolicyInterface>(IPolicyList<TPolicyInterface> list) where TPolicyInterface : IPolicy;

        #endregion

        #region Removal

        /// <summary>
        /// Removes a policy for a policy interface.
        /// </summary>
        void Remove<TPolicyInterface>();

        #endregion

        #region Existence Checking

        /// <summary>
        /// Verifies existence of a policy for the specified policy interface.
        /// </summary>
        bool Contains<TPolicyInterface>() where TPolicyInterface : IPolicy;

        /// <summary>
        /// Verifies existence of a policy for the specified policy interface.
        /// </summary>
        bool Contains<TPolicyInterface>(bool localOnly) where TPolicyInterface : IPolicy;

        #endregion

        #region Getting

        /// <summary>
        /// Returns a policy list for the specified policy interface.
        /// </summary>
        IPolicyList<TPolicyInterface> Get<TPolicyInterface>() where TPolicyInterface : IPolicy;

        /// <summary>
        /// Returns a policy list for the specified policy interface.
        /// </summary>
        bool TryGet<TPolicyInterface>(out IPolicyList<TPolicyInterface> list) where TPolicyInterface : IPolicy;

        #endregion
    }
}
