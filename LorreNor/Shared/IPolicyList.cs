namespace LorreNor.Shared
{
    /// <summary>
    /// Base interface for working with policies.
    /// </summary>
	public interface IPolicyList : IReadablePolicyList
	{
        /// <summary>
        /// Adds an item with the specified key.
        /// </summary>
        void Add(object key, IPolicy item);

        /// <summary>
        /// Sets an item with the specified key.
        /// </summary>
        void Set(object key, IPolicy item);

        #region Removal

        /// <summary>
        /// Removes an item by its key.
        /// </summary>
		void Remove(object key);

        /// <summary>
        /// Removes all items.
        /// </summary>
		void Clear();

        #endregion
    }

    /// <summary>
    /// Provides functionality for working with a policy list.
    /// </summary>
    /// <typeparam name="TPolicyInterface">A policy type.</typeparam>
	public interface IPolicyList<TPolicyInterface> : IPolicyList, IReadablePolicyList<TPolicyInterface>
		where TPolicyInterface : IPolicy
    {
		/// <summary>
		/// Добавляет объект политики по ключу.
		/// </summary>
        void Add(object key, TPolicyInterface item);

        /// <summary>
        /// Sets an item with the specified key.
        /// </summary>
        void Set(object key, TPolicyInterface item);
    }
}
