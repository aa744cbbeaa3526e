/*
 * Reads named entries from an AppSettingsSection as a string, int or TimeSpan, with the typed
 * overloads building on the string one.
 */
using System;
using System.Configuration;
using System.Xml;

using JetBrains.Annotations;

namespace LorreNor.Shared
{
    public static class AppSettingExtension
    {
        public static bool TryGetSettingValue
        (
            [NotNull] this AppSettingsSection section,
            string settingName,
            [CanBeNull] out string value
        )
        {
            if (section == null) throw new ArgumentNullException(nameof(section));
            // Null or empty names are rejected. A missing key returns false with a null value,
            // while a key present with empty text returns true.
            if (string.IsNullOrEmpty(settingName)) throw new ArgumentNullException(nameof(settingName));

            value = null;

            KeyValueConfigurationElement setting = section.Settings[settingName];
            if (setting == null) return false;

            value = setting.Value;
            return true;
        }

        public static bool TryGetSettingValue
        (
            [NotNull] this AppSettingsSection section,
            string settingName,
            int defaultValue,
            [CanBeNull] ref int value
        )
        {
            // Set before the lookup so a missing key leaves the default. Bad text, for example
            // "12a", throws from XmlConvert instead of returning false.
            value = defaultValue;
            if (!TryGetSettingValue(section, settingName, out string stringValue)) return false;

            value = XmlConvert.ToInt32(stringValue);
            return true;
        }

        public static bool TryGetSettingValue
        (
            [NotNull] this AppSettingsSection section,
            string settingName,
            TimeSpan defaultValue,
            [CanBeNull] ref TimeSpan value
        )
        {
            value = defaultValue;
            if (!TryGetSettingValue(section, settingName, out string stringValue)) return false;

            // TimeSpan.Parse uses the current culture; "00:01:30" gives 90 seconds, and unparsable
            // text throws.
            value = TimeSpan.Parse(stringValue);
            return true;
        }
    }
}
