/*
 * Tracks which navigation tree node is active. UcNavigationTreeService stores the node name, path,
 * terminal flag and tree kind as one unit under a lock, so GetActiveNodeNameAndPath never returns
 * fields from two different Set calls. TreeNodeDescType is a value key for tree nodes whose
 * equality ignores case and ignores Domain. ExecuteNodeInfo is a plain holder for a path and a
 * domain name.
 */
using System;
using LorreNor.Uc;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.Layout;

namespace LorreNor.CorLib.Uc.Infrastructure.Interface.Services
{
    readonly struct TreeNodeDescType : IEquatable<TreeNodeDescType>
    {
        public readonly string DisplayName;
        public readonly string PathToNode;
        public readonly string Domain;

        public TreeNodeDescType(string displayName, string pathToNode, string domain)
        {
            DisplayName = displayName;
            PathToNode = pathToNode;
            Domain = domain;
        }

        /// <summary>
        /// A node counts as empty when DisplayName is null or "", whatever its path or domain.
        /// </summary>
        public bool IsEmpty()
        {
            return String.IsNullOrEmpty(DisplayName);
        }

        /// <summary>
        /// Case-insensitive ordinal match on name and path only, so ("Reports", "/A", "x") equals
        /// ("REPORTS", "/a", "y") even though the domains differ.
        /// </summary>
        public bool Equals(TreeNodeDescType other)
        {
            return String.Equals(DisplayName, other.DisplayName, StringComparison.OrdinalIgnoreCase) &&
                String.Equals(PathToNode, other.PathToNode, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if(obj is TreeNodeDescType)
            {
                var other = (TreeNodeDescType)obj;

                return Equals(other);
            }

            return false;
        }

        /// <summary>
        /// Hashes the same two fields with the same comparer as Equals, so values that compare
        /// equal also get equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = new System.HashCode();

            hashCode.Add(DisplayName, StringComparer.OrdinalIgnoreCase);
            hashCode.Add(PathToNode, StringComparer.OrdinalIgnoreCase);

            return hashCode.ToHashCode();
        }
    }

    sealed class ExecuteNodeInfo
    {
        public string NodePath { get; set; }

        public string DomainName { get; set; }
    }

    sealed class UcNavigationTreeService : IUcNavigationTreeService
    {
        private readonly object lockObject;

        /// <summary>
        /// Volatile so ActiveTreeKind can be read without taking the lock. It starts as MainTask,
        /// while the node fields stay null or false until the first Set call.
        /// </summary>
        private volatile UcTreeKind activeTreeKind;
        private string nodeName;
        private string nodePath;
        private bool isTerminalNode;

        public UcNavigationTreeService()
        {
            lockObject = new object();
            activeTreeKind = UcTreeKind.MainTask;
        }

        public UcTreeKind ActiveTreeKind
        {
            get
            {
                return activeTreeKind;
            }
        }

        public void GetActiveNodeNameAndPath(out string nodeName, out string pathToNode, out bool isTerminalNode, out UcTreeKind treeKind)
        {
            lock (lockObject)
            {
                nodeName = this.nodeName;
                pathToNode = nodePath;
                isTerminalNode = this.isTerminalNode;
                treeKind = activeTreeKind;
            }
        }

        /// <summary>
        /// Writes all four values inside one lock so readers see them change together.
        /// </summary>
        public void SetActiveNodeNameAndPath(string nodeName, string pathToNode, bool isTerminalNode, UcTreeKind treeKind)
        {
            lock (lockObject)
            {
                this.nodeName = nodeName;
                this.nodePath = pathToNode;
                this.isTerminalNode = isTerminalNode;
                this.activeTreeKind = treeKind;
            }
        }
    }
}
