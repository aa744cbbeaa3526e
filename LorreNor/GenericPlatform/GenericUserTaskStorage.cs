/*
 * Holds process-wide task state: one instance created by the static constructor, a version counter
 * with a wake-up signal, a per-type store that interns policy objects, lookup tables for static
 * folders, and a cache of the folder tree grouped by policy. Tree change notifications bump the
 * version and wake any thread blocked in WaitRefreshRequests. RebuildCache walks the tree from
 * GenericUserTaskFolderInternal.Root and atomically publishes a new grouping that GetCachedUnits
 * reads.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System;
namespace LorreNor.GenericPlatform
{

    internal sealed class GenericUserTaskStorage
    {
        /// <summary>
        /// Shared by every instance, so ChangeVersion and GetVersion act on one counter.
        /// </summary>
        private static readonly Versions VersionsContainer;
        private static readonly GenericUserTaskStorage StorageInstance;

        private readonly Dictionary<string, GenericUserTaskFolder> publicStaticFolders;
        /// <summary>
        /// Outer key is the domain name; the inner map is keyed by folder address. Both ignore
        /// case.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, GenericUserTaskFolder>> privateStaticFolders; //Key-Domain
        /// <summary>
        /// Keyed by the TPolicy type argument of GetOrAddPolicy; the inner map returns the first
        /// stored instance equal to a given policy.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ConcurrentDictionary<GenericUserTaskPolicy, GenericUserTaskPolicy>> policyStore;
        /// <summary>
        /// Holds only the root's direct child folders and tasks, replaced as a whole by
        /// RebuildCache.
        /// </summary>
        volatile List<GenericUserTask> genericUserTaskList;
        /// <summary>
        /// Null until the first RebuildCache, then swapped as a whole and never modified in place.
        /// </summary>
        volatile Dictionary<Type, Dictionary<GenericUserTaskPolicy, List<GenericUserTask>>> cachedUnits;

        static GenericUserTaskStorage()
        {
            StorageInstance = new GenericUserTaskStorage();
            VersionsContainer = new Versions();
        }

        public GenericUserTaskStorage()
        {
            this.policyStore = new ConcurrentDictionary<Type, ConcurrentDictionary<GenericUserTaskPolicy, GenericUserTaskPolicy>>();
            this.genericUserTaskList = new List<GenericUserTask>();
            this.publicStaticFolders = new Dictionary<string, GenericUserTaskFolder>(StringComparer.OrdinalIgnoreCase);
            this.privateStaticFolders = new Dictionary<string, Dictionary<string, GenericUserTaskFolder>>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The static constructor always sets the instance, so the throw branch is reached only if
        /// this is read while that constructor is still running.
        /// </summary>
        public static GenericUserTaskStorage Storage
        {
            get
            {
                if (StorageInstance == null)
                {
                    throw new InvalidOperationException("Not Initialized");
                }
                return StorageInstance;
            }
        }

        public Dictionary<Type, Dictionary<GenericUserTaskPolicy, List<GenericUserTask>>> GetCachedUnits()
        {
            // CompareExchange with null for both values changes nothing and works as an atomic
            // read of the current reference.
            return Interlocked.CompareExchange(ref this.cachedUnits, null, null);
        }

        public List<GenericUserTask> GenericUserTaskList
        {
            get { return this.genericUserTaskList; }
        }

        public void RebuildCache()
        {
            var objects = new List<GenericUserTask>();
            objects.AddRange(GenericUserTaskFolderInternal.Root.GetChildFolders());
            objects.AddRange(GenericUserTaskFolderInternal.Root.GetChildTasks());

            // The grouping is built from a local list before anything is published, so readers
            // never see a partly built cache.
            var collectedDictionary = this.CollectByPolicies(objects);

            this.genericUserTaskList = objects;

            // Exchange publishes the new grouping atomically; readers holding the previous
            // dictionary keep a consistent old snapshot.
            Interlocked.Exchange(ref this.cachedUnits, collectedDictionary);
        }

        public void AddChildFolder(GenericUserTaskFolderInternal parentFolder, GenericUserTaskFolderInternal newFolder)
        {
            // Each notification, whatever its arguments, only bumps the version and wakes waiters.
            VersionsContainer.ChangeVersion();
        }

        public void AddChildTask(GenericUserTaskFolderInternal parentFolder, GenericUserTaskNodeInternal newTask)
        {
            VersionsContainer.ChangeVersion();
        }

        public void ChangeAvailabilityStatus(GenericUserTask genericUserTask, GenericUserTaskAvailabilityStatus oldValue, GenericUserTaskAvailabilityStatus newValue)
        {
            VersionsContainer.ChangeVersion();
        }

        public void ChangeTooltip(GenericUserTaskNode genericUserTask, string oldValue, string newValue)
        {
            VersionsContainer.ChangeVersion();
        }
        
        public void ChangeNodeMode(GenericUserTaskNode genericUserTask, GenericUserTaskNodeMode oldValue, GenericUserTaskNodeMode newValue)
        {
            VersionsContainer.ChangeVersion();
        }

        public int GetVersion()
        {
            // Atomic read of the counter, which ChangeVersion increments.
            var version = Interlocked.CompareExchange(ref VersionsContainer.FullVersion, 0, 0);

            return version;
        }

        public bool TryGetStaticFolder(string callerDomainName, string address, out GenericUserTaskFolder folder)
        {
            // A public folder is found first, so it shadows a private folder with the same address
            // in any domain.
            if (this.publicStaticFolders.TryGetValue(address, out folder))
                return true;
            if (this.privateStaticFolders.TryGetValue(callerDomainName, out var childFolder)
                && childFolder.TryGetValue(address, out folder))
                return true;

            return false;
        }

        public void SaveStaticFolder(string domainName, GenericUserTaskFolder folder, bool isPublic)
        {
            if (isPublic)
            {
                // Saving an existing address replaces the earlier folder.
                this.publicStaticFolders[folder.Address] = folder;
            }
            else
            {
                if (!this.privateStaticFolders.TryGetValue(domainName, out var childFolder))
                {
                    childFolder = new Dictionary<string, GenericUserTaskFolder>(StringComparer.OrdinalIgnoreCase);
                    this.privateStaticFolders.Add(domainName, childFolder);
                }

                childFolder[folder.Address] = folder;
            }
        }
        
        public TPolicy GetOrAddPolicy<TPolicy>(TPolicy policy)
            where TPolicy : GenericUserTaskPolicy
        {
            if ((GenericUserTaskPolicy)policy == null) throw new ArgumentNullException(nameof(policy));

            // The store is chosen by the compile-time TPolicy, not the runtime type of policy.
            var typeStore = this.policyStore.GetOrAdd(typeof(TPolicy), type => new ConcurrentDictionary<GenericUserTaskPolicy, GenericUserTaskPolicy>());

            // Returns the instance stored first among equal policies, so repeated calls with equal
            // policies yield one shared object.
            return typeStore.GetOrAdd(policy, policy) as TPolicy ?? policy;
        }

        public bool WaitRefreshRequests(int waitTime)
        {
            // Blocks for up to waitTime milliseconds. The result is true if a version change
            // pulses during the wait; a pulse sent before the wait starts is not remembered, and
            // only the counter records it.
            return VersionsContainer.WaitRefreshRequests(waitTime);
        }

        //------------------------------------------------
        class Versions
        {
            /// <summary>
            /// Public field so it can be passed by ref to Interlocked.
            /// </summary>
            public int FullVersion;
            public void ChangeVersion()
            {
                Interlocked.Increment(ref this.FullVersion);
                // Pulsing under the lock wakes every thread waiting in WaitRefreshRequests.
                lock (this.refreshSignal)
                {
                    Monitor.PulseAll(this.refreshSignal);
                }
            }

            readonly object refreshSignal = new object();


            public bool WaitRefreshRequests(int waitTime)
            {
                bool result;
                lock (this.refreshSignal)
                {
                    // Wait releases the lock while blocked. ChangeVersion pulses the signal, so
                    // the result is true on a version change and false on timeout.
                    result = Monitor.Wait(this.refreshSignal, waitTime);
                }

                return result;
            }
        }

        //------------------------------------------------
        //Процедуры разложения по кэшам
        private Dictionary<Type, Dictionary<GenericUserTaskPolicy, List<GenericUserTask>>> CollectByPolicies(List<GenericUserTask> newValue)
        {
            // Breadth-first walk of the tree that files each node under its policy's runtime type
            // and then under the policy instance. For example, root children F (policy P1) and T
            // (P1), with F holding U (P2 of another type), give {type(P1): {P1: [F, T]}, type(P2):
            // {P2: [U]}}.
            var resultDictionary = new Dictionary<Type, Dictionary<GenericUserTaskPolicy, List<GenericUserTask>>>();
            var queue = new Queue<GenericUserTaskFolderInternal>();

            IEnumerable<GenericUserTask> item = newValue;
            do
            {
                foreach (var childGenericUserTask in item)
                {
                    var internalFolder = childGenericUserTask as GenericUserTaskFolderInternal;
                    if (internalFolder != null)
                    {
                        queue.Enqueue(internalFolder);
                    }

                    // A node with several policies appears in several lists.
                    var policies = childGenericUserTask.Policy.Policies;
                    for (var i = 0; i < policies.Count; ++i)
                    {
                        var policyItem = policies[i];
                        // Null entries in a policy list are skipped, not filed.
                        if (policyItem == null)
                        {
                            continue;
                        }

                        var keyType = policyItem.GetType();
                        if (!resultDictionary.TryGetValue(keyType, out var subCollection))
                            resultDictionary.Add(keyType, subCollection = new Dictionary<GenericUserTaskPolicy, List<GenericUserTask>>());

                        if (!subCollection.TryGetValue(policyItem, out var list))
                            subCollection.Add(policyItem, list = new List<GenericUserTask>());

                        list.Add(childGenericUserTask);
                    }
                }

                // The loop ends when no folders are left to expand; otherwise the next folder's
                // subfolders and tasks are scanned, and the subfolders are queued for expansion.
                if (queue.Count < 1)
                {
                    break;
                }

                var folderInternal = queue.Dequeue();
                var children = new List<GenericUserTask>();
                foreach (var childFolder in folderInternal.GetChildFolders())
                {
                    children.Add(childFolder);
                }

                children.AddRange(folderInternal.GetChildTasks());
                item = children;
            }
            while (true);
            return resultDictionary;
        }
    }
}
