/*
 * Holds a subsystem's title, window list title, four version numbers and a read-only list of about
 * entries as named items in the base context rather than as plain fields. When the base class
 * calls Initialize, each item is built with its default value and added to InternalContext. The
 * public properties then read and write each item's ContextItemValue. Of the seven items, only the
 * about list has a validator, and it rejects null.
 */
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Presentation data (title, four-part version, window list title, about entries) stored as
    /// validatable items in the base InternalContext.
    /// </summary>
    public class SubsystemPresentationContext : PresentationContext
    {
        #region Constructors

        /// <summary>
        /// Only the id and feature context come from the caller. The second base argument is always
        /// null here.
        /// </summary>
        public SubsystemPresentationContext(Guid id, FeatureContextBase featureContext)
            : 
            base(id, null, featureContext)
        {

        }

        #endregion

        #region PresentationContext Overriding Members

        /// <summary>
        /// Called by the base class. The items must exist and be registered here before any
        /// property below is used, or the property accessors hit null fields.
        /// </summary>
        protected override void Initialize()
        {
            // Base setup runs before any of this class's items are created or added to
            // InternalContext.
            base.Initialize();

            // These defaults are what the properties return before anything is set: an empty title
            // and 0 for each version part, so the version reads 0.0.0.0.
            ucTitleItem = new Shared.ValidatableDataContextItem<string>("UcTitle", string.Empty);
            versionRevisionItem = new Shared.ValidatableDataContextItem<int>("VersionRevision", 0);
            versionBuildItem = new Shared.ValidatableDataContextItem<int>("VersionBuild", 0);
            versionMinorItem = new Shared.ValidatableDataContextItem<int>("VersionMinor", 0);
            versionMajorItem = new Shared.ValidatableDataContextItem<int>("VersionMajor", 0);
            // Unlike UcTitle, the window list title starts as null rather than as an empty string.
            windowListTitleItem = new Shared.ValidatableDataContextItem<string>("WindowListTitle", (string)null);
            // The about collection is the only item with validation. Setting it to null throws
            // ArgumentNullException named "AboutInfoCollection". An empty list is allowed.
            aboutInfoCollectionItem = new Shared.ValidatableDataContextItem<ReadOnlyCollection<AboutItemInfo>>("AboutInfoCollection",
                                                                                                              new ReadOnlyCollection<AboutItemInfo>(new List<AboutItemInfo>())
                                                                                                              , GuardIsNotNull);

            // Each of the seven items is added exactly once, and each has a distinct name.
            InternalContext.Add(windowListTitleItem);
            InternalContext.Add(versionMajorItem);
            InternalContext.Add(versionMinorItem);
            InternalContext.Add(versionBuildItem);
            InternalContext.Add(versionRevisionItem);
            InternalContext.Add(aboutInfoCollectionItem);
            InternalContext.Add(ucTitleItem);
        }

        #endregion

        #region Validation members

        /// <summary>
        /// Validators signal failure by setting throwException rather than throwing themselves.
        /// </summary>
        void GuardIsNotNull<TType>(Shared.ValidationData<TType> data)
        {
            // On null, this sets an ArgumentNullException whose parameter name is the item's Name;
            // otherwise it leaves throwException untouched. When TType is a non-nullable value
            // type, the comparison is always false.
            if (data.newValue == null)
                data.throwException = new ArgumentNullException(data.currentItem.Name);
        }

        void GuardIsNotNullAndEmpty(Shared.ValidationData<string> data)
        {
            // Both null and "" produce an ArgumentNullException, so an empty string is reported
            // the same way as a missing one.
            if (string.IsNullOrEmpty(data.newValue))
                data.throwException = new ArgumentNullException(data.currentItem.Name);
        }

        #endregion

        #region Operations

        /// <summary>
        /// There are no range checks, so negative version numbers are accepted.
        /// </summary>
        public int VersionRevision
        {
            get { return versionRevisionItem.ContextItemValue; }
            set { versionRevisionItem.ContextItemValue = value; }
        }

        /// <summary>
        /// Like the other version parts, this setter has no validator, so any int is stored as
        /// given.
        /// </summary>
        public int VersionBuild
        {
            get { return versionBuildItem.ContextItemValue; }
            set { versionBuildItem.ContextItemValue = value; }
        }

        public int VersionMajor
        {
            get { return versionMajorItem.ContextItemValue; }
            set { versionMajorItem.ContextItemValue = value; }
        }

        public int VersionMinor
        {
            get { return versionMinorItem.ContextItemValue; }
            set { versionMinorItem.ContextItemValue = value; }
        }

        /// <summary>
        /// No validator is attached to the title item, so null and empty strings are both accepted
        /// here.
        /// </summary>
        public string UcTitle
        {
            get { return ucTitleItem.ContextItemValue; }
            set { ucTitleItem.ContextItemValue = value; }
        }

        public string WindowListTitle
        {
            get { return windowListTitleItem.ContextItemValue; }
            set { windowListTitleItem.ContextItemValue = value; }
        }

        /// <summary>
        /// Assigning null fails through GuardIsNotNull. Because the value is a ReadOnlyCollection,
        /// callers cannot add or remove entries through it and must assign a whole new collection
        /// instead.
        /// </summary>
        public ReadOnlyCollection<AboutItemInfo> AboutInfoCollection
        {
            get { return aboutInfoCollectionItem.ContextItemValue; }
            set { aboutInfoCollectionItem.ContextItemValue = value; }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// All seven fields stay null until Initialize runs, so touching a property before then
        /// fails.
        /// </summary>
        private Shared.ITypedDataContextItem<string> windowListTitleItem;
        private Shared.ITypedDataContextItem<string> ucTitleItem;
        private Shared.ITypedDataContextItem<int> versionMinorItem;
        private Shared.ITypedDataContextItem<int> versionMajorItem;
        private Shared.ITypedDataContextItem<int> versionBuildItem;
        private Shared.ITypedDataContextItem<int> versionRevisionItem;
        private Shared.ITypedDataContextItem<ReadOnlyCollection<AboutItemInfo>> aboutInfoCollectionItem;


        #endregion
    }
}
