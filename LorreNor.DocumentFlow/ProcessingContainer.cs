/*
 * Keeps a fixed-size array of items under processing, each built with the container's initial
 * status and its own array index. Items are never changed in place: reprocessing, a new key, a new
 * status or a result each replaces the slot at the item's index with a fresh item. Concat returns
 * a new, longer container and requires that no item has left the initial status.
 */
using System;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Служит контейнером для объектов, находящихся на обработке.
	/// </summary>
	internal sealed class ProcessingContainer<TKey, TStatus> where TKey : class
	{
		/// <summary>
		/// Status given to every new or reprocessed item; the merging constructor also compares
		/// existing items against it.
		/// </summary>
		private readonly TStatus toProcessStatus;

		public readonly ProcessingItem<TKey, TStatus>[] Items;

		internal ProcessingContainer(TStatus toProcessStatus, params TKey[] keys)
		{
			this.toProcessStatus = toProcessStatus;
			int c = keys.Length;
			Items = new ProcessingItem<TKey, TStatus>[c];

			for (int i = 0; i < c; i++) {
				TKey key = keys[i];
				Items[i] = new ProcessingItem<TKey, TStatus>(this, i, key, toProcessStatus);
			}
		}

		private ProcessingContainer(TStatus toProcessStatus, ProcessingItem<TKey, TStatus>[] items, params TKey[] keys)
		{
			if (items == null)
				throw new ArgumentNullException("items");

			this.toProcessStatus = toProcessStatus;

			int c = items.Length;
			Items = new ProcessingItem<TKey, TStatus>[items.Length + keys.Length];

			for (int i = 0; i < items.Length; i++) {
				ProcessingItem<TKey, TStatus> item = items[i];
				TStatus status = item.Status;
				if (!status.Equals(toProcessStatus))
					throw new InvalidOperationException("Добавление элементов после начала обработки запрещено");
				// Copies are rebuilt with this container as owner, so later calls on them write
				// into the new array rather than the old one.
				Items[i] = new ProcessingItem<TKey, TStatus>(this, i, item.Key, toProcessStatus);
			}

			for (int i = 0; i < keys.Length; i++) {
				TKey key = keys[i];
				// New keys follow the copied items: with 2 items and 3 keys, the keys land at
				// indexes 2, 3 and 4.
				int index = c + i;
				Items[index] = new ProcessingItem<TKey, TStatus>(this, index, key, toProcessStatus);
			}
		}

		public void Reprocess(ProcessingItem<TKey, TStatus> item)
		{
			// The slot gets a new item with the initial status; the instance passed in keeps its
			// old status.
			Items[item.Index] = new ProcessingItem<TKey, TStatus>(this, item.Index, item.Key, toProcessStatus);
		}

		public void Reprocess(ProcessingItem<TKey, TStatus> item, TKey newKey)
		{
			Items[item.Index] = new ProcessingItem<TKey, TStatus>(this, item.Index, newKey, toProcessStatus);
		}

		public void MakeBasic(ProcessingItem<TKey, TStatus> item, TStatus newStatus)
		{
			Items[item.Index] = new ProcessingItem<TKey, TStatus>(this, item.Index, item.Key, newStatus);
		}

		public void MakeResult<TResult>(ProcessingItem<TKey, TStatus> processingItem, TStatus status, TResult result)
		{
			Items[processingItem.Index] = new ProcessingItemWithContext<TKey, TStatus, TResult>(this, processingItem.Index, processingItem.Key, status, result);
		}

		internal ProcessingContainer<TKey, TStatus> Concat(params TKey[] keys)
		{
			if (Items != null)
				return new ProcessingContainer<TKey, TStatus>(toProcessStatus, Items, keys);
			else
				return new ProcessingContainer<TKey, TStatus>(toProcessStatus, keys);
		}
	}
}
