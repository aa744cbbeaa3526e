/*
 * Holds one set of register data as read-only fields: three long counters, the extensions, the
 * prepared changesets, the errors, and an update time and hash.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LanneTra.Configuration
{
    internal class ConfigurationRegisterData
    {
        public readonly long Zit;
        public readonly long Zv;
        public readonly long Lv;
        public readonly IReadOnlyCollection<RegisterExtensionData> Extensions;
        public readonly IReadOnlyCollection<PreparedConfigurationData> Changesets;
        public readonly IReadOnlyCollection<string> Errors;

        public readonly DateTime UpdateTime;
        public readonly string UpdateHash;


        public ConfigurationRegisterData(long zit, long zv, long lv,
            IList<RegisterExtensionData> extensions,
            IList<PreparedConfigurationData> changesets,
            IList<string> errors,
            DateTime updateTime,
            string updateHash)
        {
            Zit = zit;
            Zv = zv;
            Lv = lv;
            // ReadOnlyCollection wraps the passed list rather than copying it, so later changes
            // the caller makes to that list remain visible here. A null list throws
            // ArgumentNullException.
            Extensions = new ReadOnlyCollection<RegisterExtensionData>(extensions);
            Changesets = new ReadOnlyCollection<PreparedConfigurationData>(changesets);
            Errors = new ReadOnlyCollection<string>(errors);
            UpdateTime = updateTime;
            UpdateHash = updateHash;
        }
    }
}
