/*
 * Keeps VisualizationElementBase instances in insertion order and keyed by ItemName, through a
 * private KeyedCollection. Adding, inserting, replacing, removing and clearing also call
 * AddToHistory with an add or delete action. Items passed to the constructor are loaded straight
 * into the inner collection and do not go through AddToHistory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
  /// <summary>
  /// Items are unique by ItemName; adding a second item with an ItemName already present throws
  /// ArgumentException from the KeyedCollection.
  /// </summary>
  public class VisualizationElementCollection : IList<VisualizationElementBase>
  {
    private readonly InternalCollection collection;

    /// <summary>
    /// A null sequence is rejected; duplicate ItemName values in it throw while the inner
    /// collection is built.
    /// </summary>
    public VisualizationElementCollection(IEnumerable<VisualizationElementBase> nodes)
    {
      if (null == nodes) throw new ArgumentNullException("nodes");

      collection = new InternalCollection(nodes);
    }

    /// <summary>
    /// Chains with an empty array, giving an empty collection.
    /// </summary>
    public VisualizationElementCollection()
      : this(new VisualizationElementBase[0])
    {
    }

    internal Commands.VisualizationControllerCollection Owner { get; set; }

    private class InternalCollection : KeyedCollection<string, VisualizationElementBase>
    {
      /// <summary>
      /// Uses base.Add directly, so initial items are added without any history call.
      /// </summary>
      public InternalCollection(IEnumerable<VisualizationElementBase> nodes)
      {
        foreach (var node in nodes)
          base.Add(node);
      }

      /// <summary>
      /// The key is read when an item is added, so ItemName must be set at construction, as
      /// VisualizationElementBase does.
      /// </summary>
      protected override string GetKeyForItem(VisualizationElementBase item)
      {
        return item.ItemName;
      }

    }

    #region IList<VisualizationElementBase> Members

    public int IndexOf(VisualizationElementBase item)
    {
      return collection.IndexOf(item);
    }

    public void Insert(int index, VisualizationElementBase item)
    {
      collection.Insert(index, item);
      AddToHistory(CollectionItemAction.add, item);
    }

    public void RemoveAt(int index)
    {
      // Reads the item before removing it, so AddToHistory receives the element that is about to
      // go.
      AddToHistory(CollectionItemAction.delete, collection[index]);

      collection.RemoveAt(index);
    }

    public VisualizationElementBase this[int index]
    {
      get
      {
        return collection[index];
      }
      // The old item is reported as deleted, then replaced, then the new item reported as added; a
      // new item whose ItemName matches another entry throws during the replace.
      set
      {
        AddToHistory(CollectionItemAction.delete, collection[index]);
        collection[index] = value;
        AddToHistory(CollectionItemAction.add, value);
      }
    }

    public void Add(VisualizationElementBase item)
    {
      collection.Add(item);
      AddToHistory(CollectionItemAction.add, item);
    }

    public void Clear()
    {
      // Each current item is reported before Clear empties the inner collection.
      foreach (var item in collection)
        AddToHistory(CollectionItemAction.delete, item);

      collection.Clear();
    }

    public bool Contains(VisualizationElementBase item)
    {
      return collection.Contains(item);
    }

    public void CopyTo(VisualizationElementBase[] array, int arrayIndex)
    {
      collection.CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get { return collection.Count; }
    }

    public bool IsReadOnly
    {
      get { return false; }
    }

    /// <summary>
    /// AddToHistory is called before the removal, whether or not the item is present.
    /// </summary>
    public bool Remove(VisualizationElementBase item)
    {
      AddToHistory(CollectionItemAction.delete, item);

      return collection.Remove(item);
    }

    public IEnumerator<VisualizationElementBase> GetEnumerator()
    {
      return collection.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return collection.GetEnumerator();
    }

    #endregion

    private void AddToHistory(CollectionItemAction action, VisualizationElementBase item)
    {
    }

    private enum CollectionItemAction
    {
      add,
      delete,
    }

    /// <summary>
    /// Items are added one at a time, so a duplicate ItemName partway through throws and leaves the
    /// earlier items added.
    /// </summary>
    public void AddRange(IEnumerable<VisualizationElementBase> items)
    {
      foreach(var item in items)
      {
        collection.Add(item);
        AddToHistory(CollectionItemAction.add, item);
      }
    }
  }
}
