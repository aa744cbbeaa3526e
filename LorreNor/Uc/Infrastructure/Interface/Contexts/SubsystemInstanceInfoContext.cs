/*
 * Holds a subsystem's identity (name, UfName, description), its presentation context and
 * optionally its metadata as named items in a private data context. Typed properties read and
 * write that inner context directly through DataContextHelper. Outside code reaching the object as
 * IDataContext sees it only through a DataContextRoWrapper created with CanAddItem set. One
 * constructor takes the three strings. The other takes SubsystemMetadata, copies the same three
 * values from metadata.Info, stores the metadata itself and loads every non-null metadata property
 * into a separate context that becomes the main context's parent.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using LorreNor.Shared;
using System.Linq;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    [Serializable]
    public sealed class SubsystemInstanceInfoContext : IDataContext
    {
        #region Constructors

        public SubsystemInstanceInfoContext(string name, string ufName, string description)
        {
            // Name and UfName must be non-empty, so an empty string also throws
            // ArgumentNullException.
            if (string.IsNullOrEmpty(name))                     throw new ArgumentNullException("name",     @"Parameter must be not null and not empty.");
            if (string.IsNullOrEmpty(ufName))                   throw new ArgumentNullException("ufName",   @"Parameter must be not null and not empty.");
            // Description only has to be non-null, so an empty description is accepted.
            if (description == null)                            throw new ArgumentNullException("description", @"Parameter must be not null.");

            // The class is sealed, so GetType().Name always inserts "SubsystemInstanceInfoContext"
            // into the context name.
            var contextName = string.Format("Context: LorreNor.Uc.SubsystemInstanceInfoContext[{0}]", GetType().Name);

            // This constructor creates the inner context with no parent; the third argument is
            // true here, as in the metadata constructor.
            context = new DataContextHelper(new DataContext(contextName, null, true));
            // The wrapper and the helper share one inner context, so values set through the typed
            // properties are visible through the IDataContext members.
            publicContext = new DataContextRoWrapper(context, new DataContextRoWrapperOptions { CanAddItem = true });

            Name                 = name;
            UfName               = ufName;
            Description          = description;

            // Fresh Guids are drawn for each construction, so two contexts built from the same
            // strings still get distinct presentation and feature identities.
            PresentationContext = new SubsystemPresentationContext(Guid.NewGuid(),
                                                                    new FeatureContextBase(Guid.NewGuid()
                                                                                            )
                                                                    )
                                    {
                                        // The presentation title is the UfName value, not Name.
                                        UcTitle = ufName
                                    };
        }

        public SubsystemInstanceInfoContext(SubsystemMetadata metadata)
        {
            if (metadata == null)          throw new ArgumentNullException("metadata");
            // The metadata checks mirror the string constructor: non-empty Name and UfName,
            // non-null Description, but all reported as ArgumentException on "metadata".
            if (metadata.Info == null)     throw new ArgumentException("metadata");
            if (string.IsNullOrEmpty(metadata.Info.Name))                   throw new ArgumentException(@"Parameter [metadata.Info.Name] must be not null and not empty.", "metadata");
            if (string.IsNullOrEmpty(metadata.Info.UfName))                 throw new ArgumentException(@"Parameter [metadata.Info.UfName] must be not null and not empty.", "metadata");
            if (metadata.Info.Description == null)                          throw new ArgumentException(@"Parameter [metadata.Info.Description] must be not null.", "metadata");

            var contextName = string.Format("Context: LorreNor.Uc.SubsystemInstanceInfoContext[{0}]", GetType().Name);
            // The property values live in their own context, passed below as the parent of the
            // main context, keeping them apart from the fixed items Name, UfName and Description.
            DataContext propertyValuesContext = new DataContext();

            context = new DataContextHelper(new DataContext(contextName, propertyValuesContext, true));
            publicContext = new DataContextRoWrapper(context, new DataContextRoWrapperOptions { CanAddItem = true });

            Name                 = metadata.Info.Name;
            UfName               = metadata.Info.UfName;
            Description          = metadata.Info.Description;

            PresentationContext = new SubsystemPresentationContext(Guid.NewGuid(),
                                                                   new FeatureContextBase(Guid.NewGuid()
                                                                                          )
                                                                   )
                                    {
                                        UcTitle = metadata.Info.UfName
                                    };

            // Null values are skipped because each item's type is taken from the value's runtime
            // type, and GetType cannot be called on null.
            var notNullProperties = metadata.Properties.Where(property => !ReferenceEquals(property.Value, null));
            foreach (var property in notNullProperties)
                propertyValuesContext.Acquire(property.Key, property.Value.GetType()).ItemValue = property.Value;

            // The metadata itself is stored last, after its properties have been copied into the
            // parent context.
            SubsystemMetadata = metadata;
        }

        #endregion

        #region Approp

        /// <summary>
        /// Each property is backed by a context item under a string key; the setters are private,
        /// so these values are set only by the constructors.
        /// </summary>
        public string                       Name
        {
            get { return context.Acquire<string>("Name").ContextItemValue; }
            private set { context.Acquire<string>("Name").ContextItemValue = value; }
        }

        public string                       UfName
        {
            get { return context.Acquire<string>("UfName").ContextItemValue; }
            private set { context.Acquire<string>("UfName").ContextItemValue = value; }
        }

        public string                       Description
        {
            get { return context.Acquire<string>("Description").ContextItemValue; }
            private set { context.Acquire<string>("Description").ContextItemValue = value; }
        }

        /// <summary>
        /// There is no setter and nothing in this class assigns the "SubsystemIntegration" item, so
        /// the value is only read here.
        /// </summary>
        public SubsystemIntegration         SubsystemIntegration
        {
            get { return context.Acquire<SubsystemIntegration>("SubsystemIntegration").ContextItemValue; }
        }

        public SubsystemPresentationContext PresentationContext
        {
            // The storage key is "SubsystemPresentationContextItem", which differs from the
            // property name; code reading the item through IDataContext must use that key.
            get { return context.Acquire<SubsystemPresentationContext>("SubsystemPresentationContextItem").ContextItemValue; }
            private set { context.Acquire<SubsystemPresentationContext>("SubsystemPresentationContextItem").ContextItemValue = value; }
        }

        public SubsystemMetadata            SubsystemMetadata
        {
            // Only the metadata constructor assigns this item; the string constructor never does.
            get { return context.Acquire<SubsystemMetadata>("SubsystemMetadata").ContextItemValue; }
            private set { context.Acquire<SubsystemMetadata>("SubsystemMetadata").ContextItemValue = value; }
        }

        #endregion

        #region IDataContext Members

        /// <summary>
        /// Every IDataContext member below forwards to the wrapper, so interface callers get the
        /// wrapper's rules while the typed properties bypass it.
        /// </summary>
        string IDataContext.Name
        {
            get { return publicContext.Name; }
        }

        bool IDataContext.HideParentContext
        {
            get { return publicContext.HideParentContext; }
        }

        IDataContext IDataContext.ParentContext
        {
            get { return publicContext.ParentContext; }
        }

        int IDataContext.Count
        {
            get { return publicContext.Count; }
        }

        bool IDataContext.IsReadOnly
        {
            get { return publicContext.IsReadOnly; }
        }

        bool IDataContext.IsDisposed
        {
            get { return publicContext.IsDisposed; }
        }

        IDataContext IDataContext.CreateChildContext(string name)
        {
            return publicContext.CreateChildContext(name);
        }

        IDataContext IDataContext.CreateChildContext(string name, bool hideParentContext)
        {
            return publicContext.CreateChildContext(name, hideParentContext);
        }

        void IDataContext.Clear()
        {
            publicContext.Clear();
        }

        void IDataContext.Add(IDataContextItem item)
        {
            publicContext.Add(item);
        }

        void IDataContext.AddRange(IEnumerable<IDataContextItem> items)
        {
            publicContext.AddRange(items);
        }

        bool IDataContext.Remove(IDataContextItem item)
        {
            return publicContext.Remove(item);
        }

        bool IDataContext.Remove(string name)
        {
            return publicContext.Remove(name);
        }

        bool IDataContext.Contains(string name)
        {
            return publicContext.Contains(name);
        }

        bool IDataContext.Contains(string name, bool localOnly)
        {
            return publicContext.Contains(name, localOnly);
        }

        bool IDataContext.Contains(IDataContextItem item, bool localOnly)
        {
            return publicContext.Contains(item, localOnly);
        }

        IDataContextItem IDataContext.GetItem(string name)
        {
            return publicContext.GetItem(name);
        }

        IDataContextItem IDataContext.GetItem(string name, bool localOnly)
        {
            return publicContext.GetItem(name, localOnly);
        }

        bool IDataContext.TryGetItem(string name, out IDataContextItem item)
        {
            return publicContext.TryGetItem(name, out item);
        }

        bool IDataContext.TryGetItem(string name, bool localOnly, out IDataContextItem item)
        {
            return publicContext.TryGetItem(name, localOnly, out item);		
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return publicContext.GetEnumerator();
        }

        IEnumerator<IDataContextItem> IEnumerable<IDataContextItem>.GetEnumerator()
        {
            return publicContext.GetEnumerator();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Outward-facing view of the inner context, used by all IDataContext members.
        /// </summary>
        private readonly DataContextRoWrapper publicContext;
        /// <summary>
        /// Typed access to the same inner context, used by the public properties.
        /// </summary>
        private readonly DataContextHelper context;

        #endregion
    }
}
