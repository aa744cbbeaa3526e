/*
 * Holds one local configuration result as read-only fields: Lv, the prepare time and hash, the
 * blended store items and any error messages. The constructor stores the given lists as they are,
 * without copying, and the debugger view shows only their counts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

#nullable enable

namespace LanneTra.Configuration
{
    [DebuggerDisplay("(LocalConfigurationInfo) ItemsCount:{Items.Count}; ErrorsCount:{Errors.Count}")]
    internal sealed class LocalConfigurationInfo
    {
        public readonly long Lv;
        public readonly long PrepareHash;
        public readonly DateTime PrepareTime;
        public readonly IReadOnlyList<ConfigurationStoreItemExtensionsBlend> Items;
        public readonly IReadOnlyList<string> Errors;

        public LocalConfigurationInfo(
            long lv,
            DateTime prepareTime,
            long prepareHash,
            IReadOnlyList<ConfigurationStoreItemExtensionsBlend> items,
            IReadOnlyList<string> errors)
        {
            this.Lv = lv;
            this.PrepareTime = prepareTime;
            this.PrepareHash = prepareHash;
            this.Items = items;
            this.Errors = errors;
        }
    }
}
