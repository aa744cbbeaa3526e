/*
 * A folder in a tree of user tasks that keeps its child folders and child tasks in concurrent
 * dictionaries used as sets, so an add hands back whichever instance is already registered under
 * an equal key. Folders are equal when their display names match ignoring case, and tasks are
 * equal when their addresses match ignoring case. On a first add the child is also passed to
 * GenericUserTaskStorage.Storage, and a task is also passed to its lifetime context; a duplicate
 * add changes nothing. A single static Root with a fixed catalog address tops the tree, and other
 * folders start with a null address until SetAddress assigns one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using LorreNor.Instrumentation;

namespace LorreNor.GenericPlatform
{
    [Serializable]
    internal sealed class GenericUserTaskFolderInternal : GenericUserTaskFolder, IEquatable<GenericUserTaskFolderInternal>
    {
        /// <summary>
        /// Shared top of the folder tree, built once by the static constructor through the private
        /// parameterless constructor, so it has no parent folder.
        /// </summary>
        internal static readonly GenericUserTaskFolderInternal Root;

        static GenericUserTaskFolderInternal()
        {
            Root = new GenericUserTaskFolderInternal();
        }

        /// <summary>
        /// Each key maps to itself, which turns the dictionary into a thread-safe set whose
        /// GetOrAdd returns the instance that won registration; keys compare by display name,
        /// ignoring case.
        /// </summary>
        private readonly ConcurrentDictionary<GenericUserTaskFolderInternal, GenericUserTaskFolderInternal> childFolders;
        /// <summary>
        /// Same set pattern for tasks, keyed by task address compared ignoring case.
        /// </summary>
        private readonly ConcurrentDictionary<GenericUserTaskNodeInternal, GenericUserTaskNodeInternal> childTasks;
        /// <summary>
        /// Not readonly, because SetAddress may replace it after construction; folders made by
        /// CreateChildFolder start with null here.
        /// </summary>
        private string address;

        private GenericUserTaskFolderInternal() : this(null, "Root", "Root", 0, GenericUserTaskAvailabilityStatus.Available, GenericUserTaskPolicy.Empty, "logicalCatalog://SystemCatalog/CSC/UiUnitFolders/PublishedTaskFolderUiUnits/Root")
        { }

        internal GenericUserTaskFolderInternal(GenericUserTaskFolderInternal parentFolder, string displayName, string description, int order, GenericUserTaskAvailabilityStatus availabilityStatus, GenericUserTaskPolicy policy, string address) : base(parentFolder, displayName, description, order, availabilityStatus, policy)
        {
            this.ParentFolder = parentFolder;
            this.childFolders = new ConcurrentDictionary<GenericUserTaskFolderInternal, GenericUserTaskFolderInternal>();
            this.childTasks = new ConcurrentDictionary<GenericUserTaskNodeInternal, GenericUserTaskNodeInternal>();
            this.address = address;
        }
        internal GenericUserTaskFolderInternal ParentFolder { get; }

        /// <summary>
        /// Адрес каталога
        /// </summary>
        internal override string Address => address;

        /// <summary>
        /// Only Address reads this field, and equality and hashing never use it, so changing it
        /// does not disturb this folder's entry in its parent's dictionary.
        /// </summary>
        public void SetAddress(string newAddress)
        {
            address = newAddress;
        }

        internal GenericUserTaskFolderInternal CreateChildFolder(string displayName, string description, int order, GenericUserTaskPolicy policy)
        {
			if (string.IsNullOrWhiteSpace(displayName)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(displayName));
			if (policy == null) throw new ArgumentNullException(nameof(policy));

			// The new folder always starts Available with a null address, whatever else the caller
			// passes.
			var childFolder = new GenericUserTaskFolderInternal(this, displayName, description, order, GenericUserTaskAvailabilityStatus.Available, policy, null);
			// The bool result is ignored: if this folder already holds a child named "Reports" and
			// the call asks for "reports", the existing folder is returned and the new one is
			// dropped, along with its description, order and policy.
			TryAddChildFolder(childFolder, out GenericUserTaskFolderInternal registeredFolder);
			return registeredFolder;
		}

		internal IEnumerable<GenericUserTaskFolderInternal> GetChildFolders()
        {
            return this.childFolders.Values;
        }
        internal IEnumerable<GenericUserTaskNodeInternal> GetChildTasks()
        {
            return childTasks.Values;
        }

        internal bool TryAddChildTask(GenericUserTaskNodeInternal newNode, out GenericUserTaskNodeInternal registeredNode)
        {
            if (newNode == null) throw new ArgumentNullException(nameof(newNode));
            // The != check compares folders by display name, so on its own it would accept a node
            // whose parent is another folder with the same name; the next line then requires
            // newNode.Parent to be this very instance.
            if (newNode.ParentFolder != this) throw new ArgumentException("Данный узел создавался из другого родителя", nameof(newNode));
            if (!ReferenceEquals(newNode.Parent, this)) throw new ArgumentException("Нельзя добавить элемент т.к. он принадлежит другому родителю", nameof(newNode));

            // If a task with an equal address, ignoring case, is already present, GetOrAdd returns
            // that task and the new node is not stored.
            registeredNode = this.childTasks.GetOrAdd(newNode, newNode);

            // The storage and lifetime registration below run only for the caller whose node won
            // GetOrAdd, so a duplicate is never registered twice, even when adds race.
            if (!ReferenceEquals(registeredNode, newNode)) return false;

            GenericUserTaskStorage.Storage.AddChildTask(this, registeredNode);
            newNode.LifetimeContext.AddTask(registeredNode);
            return true;
        }

        internal bool TryAddChildFolder(GenericUserTaskFolderInternal newFolder, out GenericUserTaskFolderInternal registeredFolder)
        {
            if (newFolder == null) throw new ArgumentNullException(nameof(newFolder));
            // This check uses display-name equality rather than identity, and unlike
            // TryAddChildTask there is no reference check of the parent.
            if (newFolder.ParentFolder != this) throw new ArgumentException("Данный узел создавался из другого родителя", nameof(newFolder));

            registeredFolder = this.childFolders.GetOrAdd(newFolder, newFolder);
            if (!ReferenceEquals(registeredFolder, newFolder)) return false;

            GenericUserTaskStorage.Storage.AddChildFolder(this, registeredFolder);
            return true;
        }

        /// <summary>
        /// Both operators go through object.Equals, which treats two nulls as equal and a single
        /// null as unequal, and otherwise calls the overridden Equals.
        /// </summary>
        public static bool operator ==(GenericUserTaskFolderInternal left, GenericUserTaskFolderInternal right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(GenericUserTaskFolderInternal left, GenericUserTaskFolderInternal right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is GenericUserTaskFolderInternal folderInternal && Equals(folderInternal);
        }

        /// <summary>
        /// The hash matches Equals by using the display name ignoring case, so "Root" and "ROOT"
        /// hash alike; the parent plays no part, so equally named folders under different parents
        /// are also equal.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(DisplayName);
        }

        public bool Equals(GenericUserTaskFolderInternal other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(DisplayName, other.DisplayName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
