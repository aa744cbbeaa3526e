/*
 * Holds one prepared configuration state: three long counters, the preparation time and hash, the
 * blended store items and the errors collected while preparing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LanneTra.Configuration
{
    /// <summary>
    /// The debugger display reads Items.Count and Errors.Count, so both lists are expected to be
    /// non-null.
    /// </summary>
    [DebuggerDisplay("(ConfigurationSnapshot) Zit:{Zit};  Zv:{Zv};  Lv:{Lv}; ItemsCount:{Items.Count};  ErrorsCount:{Errors.Count}")]
    internal sealed class ConfigurationSnapshot
    {
        public readonly long Zit;
        public readonly long Zv;
        public readonly long Lv;
        public readonly DateTime PrepareTime;
        public readonly string PrepareHash;
        public readonly IReadOnlyList<ConfigurationStoreItemExtensionsBlend> Items;
        public readonly IReadOnlyList<string> Errors;
        

        public ConfigurationSnapshot(
            long zit, long zv, long lv,
            DateTime prepareTime,
            string prepareHash,
            IReadOnlyList<ConfigurationStoreItemExtensionsBlend> items,
            IReadOnlyList<string> errors)
        {
            Zit = zit;
            Zv = zv;
            Lv = lv;
            PrepareTime = prepareTime;
            PrepareHash = prepareHash;
            // The lists are stored as passed, without copying, so the snapshot shares them with
            // the caller.
            Items = items;
            Errors = errors;
        }
    }
}
