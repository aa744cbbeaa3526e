/*
 * Routes UI elements to places in the user interface through adapters. A UIExtensionSite records
 * what it added through its adapter, so it can remove those elements later.
 * UIExtensionSiteCollection names the sites of a work item and, for lookup and for the factory
 * catalog, falls back to its parent chain. A site registered with a plain UI element gets its
 * adapter from the catalog, where the most recently registered factory that supports the element
 * wins. UIElementAdapter<T> does the null and type checks, so subclasses handle only typed
 * elements.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.Utility;

namespace Microsoft.Practices.CompositeUI.UIElements
{
    /// <summary>
    /// Adds UI elements to, and removes them from, one place of the user interface.
    /// </summary>
    public interface IUIElementAdapter
    {
        object Add(object uiElement);
        void Remove(object uiElement);
    }

    /// <summary>
    /// An adapter for elements of one type.
    /// </summary>
    public abstract class UIElementAdapter<TUIElement> : IUIElementAdapter
    {
        object IUIElementAdapter.Add(object uiElement)
        {
            Guard.ArgumentNotNull(uiElement, "uiElement");
            // Whatever the typed Add returns is what UIExtensionSite records and later passes to
            // Remove.
            return Add(Cast(uiElement));
        }

        void IUIElementAdapter.Remove(object uiElement)
        {
            Guard.ArgumentNotNull(uiElement, "uiElement");
            Remove(Cast(uiElement));
        }

        protected abstract TUIElement Add(TUIElement uiElement);

        protected abstract void Remove(TUIElement uiElement);

        private static TUIElement Cast(object uiElement)
        {
            // The cast is checked here so a wrong element gives an ArgumentException that names
            // the expected type, not an InvalidCastException.
            if (!(uiElement is TUIElement))
                throw new ArgumentException("The element is not a " + typeof(TUIElement).Name + ".", "uiElement");
            return (TUIElement)uiElement;
        }
    }

    /// <summary>
    /// Makes adapters for the kinds of UI elements it supports.
    /// </summary>
    public interface IUIElementAdapterFactory
    {
        IUIElementAdapter GetAdapter(object uiElement);
        bool Supports(object uiElement);
    }

    /// <summary>
    /// The adapter factories of the application; the most recently registered one that supports
    /// an element makes its adapter.
    /// </summary>
    public interface IUIElementAdapterFactoryCatalog
    {
        IList<IUIElementAdapterFactory> Factories { get; }
        IUIElementAdapter GetAdapter(object uiElement);
        void RegisterFactory(IUIElementAdapterFactory factory);
    }

    public class UIElementAdapterFactoryCatalog : IUIElementAdapterFactoryCatalog
    {
        /// <summary>
        /// Kept in registration order; GetAdapter searches from the newest factory.
        /// </summary>
        private readonly List<IUIElementAdapterFactory> factories = new List<IUIElementAdapterFactory>();

        public IList<IUIElementAdapterFactory> Factories
        {
            // A read-only wrapper over the live list, not a copy.
            get { lock (factories) return factories.AsReadOnly(); }
        }

        public IUIElementAdapter GetAdapter(object uiElement)
        {
            Guard.ArgumentNotNull(uiElement, "uiElement");
            lock (factories)
            {
                // Example: factories A then B are registered and both support a given button, so B
                // makes its adapter. The factory's GetAdapter runs while the lock is held.
                for (int i = factories.Count - 1; i >= 0; i--)
                    if (factories[i].Supports(uiElement))
                        return factories[i].GetAdapter(uiElement);
            }
            // Also thrown when no factory is registered at all.
            throw new ArgumentException("No UI element adapter factory supports " + uiElement.GetType() + ".", "uiElement");
        }

        public void RegisterFactory(IUIElementAdapterFactory factory)
        {
            Guard.ArgumentNotNull(factory, "factory");
            lock (factories)
                factories.Add(factory);
        }
    }

    /// <summary>
    /// A named place of the user interface that modules add elements to, through its adapter.
    /// </summary>
    public class UIExtensionSite : IEnumerable<object>
    {
        private readonly IUIElementAdapter adapter;
        /// <summary>
        /// Holds the objects the adapter returned, which need not be the elements passed to Add.
        /// </summary>
        private readonly List<object> items = new List<object>();

        public UIExtensionSite(IUIElementAdapter adapter)
        {
            Guard.ArgumentNotNull(adapter, "adapter");
            this.adapter = adapter;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public TUIElement Add<TUIElement>(TUIElement uiElement)
        {
            // The adapter's result is cast back to TUIElement, so an adapter returning another
            // type makes this throw InvalidCastException before anything is recorded.
            TUIElement added = (TUIElement)adapter.Add(uiElement);
            items.Add(added);
            return added;
        }

        public bool Contains(object uiElement)
        {
            return items.Contains(uiElement);
        }

        public void Remove(object uiElement)
        {
            // Only recorded elements reach the adapter; removing an unknown element does nothing.
            if (items.Remove(uiElement))
                adapter.Remove(uiElement);
        }

        public void Clear()
        {
            // The loop iterates over a copy, because Remove changes items during the loop.
            foreach (object item in items.ToArray())
                Remove(item);
        }

        public IEnumerator<object> GetEnumerator()
        {
            // Enumerates a snapshot, so the site can be changed during enumeration.
            return ((IEnumerable<object>)items.ToArray()).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The UI extension sites of a work item, by name; a child sees its parent's sites.
    /// </summary>
    public class UIExtensionSiteCollection : IEnumerable<string>
    {
        private readonly UIExtensionSiteCollection parent;
        /// <summary>
        /// Only this level's sites; Count and the enumerator cover these alone.
        /// </summary>
        private readonly Dictionary<string, UIExtensionSite> sites = new Dictionary<string, UIExtensionSite>();
        private IUIElementAdapterFactoryCatalog factoryCatalog;

        public UIExtensionSiteCollection()
            : this(null)
        {
        }

        public UIExtensionSiteCollection(UIExtensionSiteCollection parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// The factories used when a site is registered with a UI element rather than an adapter.
        /// </summary>
        public IUIElementAdapterFactoryCatalog FactoryCatalog
        {
            // This collection's own catalog when one is set, else the nearest ancestor's, else
            // null.
            get { return factoryCatalog ?? (parent != null ? parent.FactoryCatalog : null); }
            set { factoryCatalog = value; }
        }

        public UIExtensionSite this[string siteName]
        {
            get
            {
                UIExtensionSite site;
                if (sites.TryGetValue(siteName, out site))
                    return site;
                // The lookup goes up the parent chain, so a child finds sites registered on any
                // ancestor.
                if (parent != null && parent.Contains(siteName))
                    return parent[siteName];
                throw new KeyNotFoundException("The UI extension site '" + siteName + "' is not registered.");
            }
        }

        public int Count
        {
            get { return sites.Count; }
        }

        public bool Contains(string siteName)
        {
            return sites.ContainsKey(siteName) || (parent != null && parent.Contains(siteName));
        }

        public void RegisterSite(string siteName, IUIElementAdapter adapter)
        {
            Guard.ArgumentNotNullOrEmptyString(siteName, "siteName");
            // Contains also checks the parent chain, so a child cannot reuse a name an ancestor
            // already registered.
            if (Contains(siteName))
                throw new ArgumentException("The UI extension site '" + siteName + "' is already registered.", "siteName");
            sites.Add(siteName, new UIExtensionSite(adapter));
        }

        public void RegisterSite(string siteName, object uiElement)
        {
            Guard.ArgumentNotNull(uiElement, "uiElement");
            IUIElementAdapterFactoryCatalog catalog = FactoryCatalog;
            if (catalog == null)
                throw new InvalidOperationException("No UI element adapter factory catalog is set.");
            // The catalog's GetAdapter throws when no factory supports the element, so no site is
            // registered then.
            RegisterSite(siteName, catalog.GetAdapter(uiElement));
        }

        public IEnumerator<string> GetEnumerator()
        {
            // Only this level's names; parent sites are not listed.
            return new List<string>(sites.Keys).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
