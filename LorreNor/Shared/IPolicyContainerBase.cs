using System.Collections.Generic;

namespace LorreNor.Shared
{

    /// <summary>
    /// Interface for working with lists of policies,
    /// </summary>
	public interface IPolicyContainerBase : IEnumerable<KeyValuePair<System.Type, IPolicyList>>
	{

        /// <summary>
        /// Acquires a policy interface.
        /// </summary>
        IPolicyList Acquire(System.Type policyInterface);

        #region Addition

        /// <summary>
        /// Adds a policy list for the specified policy interface.
        /// </summary>
        void Add(IPolicyList list);

        #endregion

        #region Removal

        /// <summary>
        /// Removes a policy for the specified policy interface.
        /// </summary>
        void Remove(System.Type policyInterface);

        #endregion

        #region Existence Checking

        /// <summary>
        /// Verifies existence of a policy for a policy interface.
        /// </summary>
        bool Contains(System.Type policyInterface);

        /// <summary>
        /// Verifies existence of a policy for a policy interface.
        /// </summary>
        bool Contains(System.Type policyInterface, bool localOnly);

        #endregion

        #region Getting

        /// <summary>
        /// Returns a list of policies for a policy interface.
        /// </summary>
        IPolicyList Get(System.Type policyInterface);

        /// <summary>
        /// Returns a list of policies for a policy interface.
        /// </summary>
        bool TryGet(System.Type policyInterface, out IPolicyList list);

        #endregion

        /// <summary>
        /// Clears all policies.
        /// </summary>
        void Clear();

        /// <summary>
        /// The number of policies.
        /// </summary>
        int Count { get; }
	}
}
