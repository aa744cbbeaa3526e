/*
 * Describes one immutable entry of a processing container: its key, status, slot index and owning
 * container. Its methods do not change the item but ask the owner to replace the slot at Index
 * with a new item.
 */
using System;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Описывает объект, находящийся на обработке.
	/// </summary>
	internal class ProcessingItem<TKey, TStatus> where TKey : class
	{
		/// <summary>
		/// Position in the owner's Items array; the owner's replace methods write to this slot.
		/// </summary>
		public readonly int Index;

		/// <summary>
		/// Получает ключ для поиска объекта в ресурсном хранилище.
		/// </summary>
		public readonly TKey Key;

		public readonly ProcessingContainer<TKey, TStatus> Owner;

		/// <summary>
		/// Получает статус выполнения обработки объекта.
		/// </summary>
		public readonly TStatus Status;

		public ProcessingItem(ProcessingContainer<TKey, TStatus> owner, int index, TKey key, TStatus status)
		{
			Owner = owner;
			Index = index;
			Key = key;
			Status = status;
		}

		public void Reprocess()
		{
			Owner.Reprocess(this);
		}

		public void Reprocess(TKey newKey)
		{
			Owner.Reprocess(this, newKey);
		}

		public void CreateResult<TResult>(TStatus status, TResult result)
		{
			Owner.MakeResult<TResult>(this, status, result);
		}
	}

	internal sealed class ProcessingItemWithContext<TKey, TStatus, TContext> : ProcessingItem<TKey, TStatus> where TKey : class
	{
		/// <summary>
		/// Result passed to CreateResult, kept alongside the status the item was completed with.
		/// </summary>
		public readonly TContext Context;

		public ProcessingItemWithContext(ProcessingContainer<TKey, TStatus> owner, int index, TKey key, TStatus status, TContext context)
			: base(owner, index, key, status)
		{
			Context = context;
		}
	}
}
