/*
 * Carries one store item with its version key and source type, plus four sets that sort version
 * numbers into success, error, remove and unknown groups. The struct is readonly, but the sets are
 * mutable reference objects, so callers fill them through the properties.
 */
namespace LanneTra.Configuration
{
    using System.Collections.Generic;

    internal readonly struct ConfigurationStoreItemExtensionsBlend
    {
        private readonly ConfigurationVersionKey versionKey;
        private readonly ConfigurationStoreItem storeItem;
        private readonly ConfigurationSourceType sourceType;
        /// <summary>
        /// Copies of this struct share these same set instances, because only the references are
        /// copied, so adding to a set through one copy is seen through every copy.
        /// </summary>
        private readonly HashSet<long> successVersions;
        private readonly HashSet<long> errorVersions;
        private readonly HashSet<long> removeVersions;
        private readonly HashSet<long> unknownVersions;

        public ConfigurationStoreItemExtensionsBlend(ConfigurationVersionKey versionKey, ConfigurationStoreItem storeItem, ConfigurationSourceType sourceType)
        {
            this.versionKey = versionKey;
            this.storeItem = storeItem;
            this.sourceType = sourceType;

            // The sets exist only when this constructor runs; a default instance of the struct has
            // all four sets null.
            successVersions = new HashSet<long>();
            errorVersions = new HashSet<long>();
            removeVersions = new HashSet<long>();
            unknownVersions = new HashSet<long>();
        }

        public ConfigurationVersionKey VersionKey => versionKey;

        public ConfigurationStoreItem StoreItem => storeItem;

        public ConfigurationSourceType SourceType => sourceType;

        /// <summary>
        /// Returns the live set, not a copy, so callers add and remove versions directly.
        /// </summary>
        public HashSet<long> SuccessVersions => successVersions;

        public HashSet<long> ErrorVersions => errorVersions;

        public HashSet<long> RemoveVersions => removeVersions;

        public HashSet<long> UnknownVersions => unknownVersions;
    }
}
