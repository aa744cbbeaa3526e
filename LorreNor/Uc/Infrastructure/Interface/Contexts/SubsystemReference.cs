/*
 * Describes one subsystem by name, an optional reference string and whether it is required,
 * together with a growable list of navigation node references. The nodes are copied from the
 * constructor and added to by AddNavigationNode.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    [Serializable]
    public class SubsystemReference
    {
        public SubsystemReference(string name, string reference, bool required, IEnumerable<NavigationNodeReference> nodes)
        {
            // A name is required, but the nodes sequence may be empty.
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException("name");
            if (nodes == null) throw new ArgumentNullException("nodes");

            Name        = name;
            // A null reference falls back to the name, so Reference is never null; an empty string
            // is kept as given.
            Reference   = reference ?? name;
            Required    = required;

            // The nodes are copied, so later changes to the caller's sequence do not show here.
            this.nodes = new List<NavigationNodeReference>(nodes);
        }

        #region Approp

        public string Name                                          { get; private set; }
        public string Reference                                     { get; private set; }
        public bool Required                                        { get; private set; }
        public ICollection<NavigationNodeReference> NavigationNodeReferenceCollection
        {
            // A read-only view over the live list, which later AddNavigationNode calls still show.
            get { return nodes.AsReadOnly(); }
        }

        #endregion

        public void AddNavigationNode(NavigationNodeReference node)
        {
            if (node == null) throw new ArgumentNullException("node");

            nodes.Add(node);
        }

        #region Implementation

        private readonly List<NavigationNodeReference> nodes;
        #endregion
    }
}
