/*
 * Reads the user directory's service addresses from the application's configuration appSettings
 * and splits them into a list. TryGetActiveConfiguration is the entry point and returns false when
 * the setting is missing or blank; UriUtil.Combine then joins one of those addresses with a
 * relative path.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace LanneTra.Security.UserInfo
{
    /// <summary>
    /// Настройка справочника пользователей: адреса сервиса через ';' или ',' в appSettings
    /// "LanneTra.UserInfo.AddressList" файла конфигурации приложения.
    /// </summary>
    public sealed class UserInfoConfiguration
    {
        /// <summary>
        /// Key looked up in ConfigurationManager.AppSettings.
        /// </summary>
        public const string AddressListSetting = "LanneTra.UserInfo.AddressList";

        private UserInfoConfiguration(IList<string> addressList)
        {
            AddressList = addressList;
        }

        /// <summary>
        /// Entries are already trimmed and never blank.
        /// </summary>
        public IList<string> AddressList { get; }

        public static bool TryGetActiveConfiguration(out UserInfoConfiguration configuration)
        {
            var value = ConfigurationManager.AppSettings[AddressListSetting];
            // A missing key gives null from AppSettings and is handled the same as a blank value.
            if (string.IsNullOrWhiteSpace(value))
            {
                configuration = null;
                return false;
            }
            // A value such as " , ;" is not blank, so this returns true with an empty address
            // list.
            configuration = new UserInfoConfiguration(SplitAddressList(value));
            return true;
        }

        /// <summary>
        /// Splits on either separator and trims: " a; b,,c " gives a, b and c; null gives an empty
        /// list.
        /// </summary>
        public static IList<string> SplitAddressList(string addressList) =>
            (addressList ?? string.Empty)
                .Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(a => a.Trim())
                .Where(a => a.Length != 0)
                .ToList();
    }

    /// <summary>
    /// Combine strips every trailing '/' from the base and every leading '/' from the path, so
    /// "a//" and "//b" join as "a/b"; the result must be an absolute URI or the Uri constructor
    /// throws UriFormatException.
    /// </summary>
    internal static class UriUtil
    {
        /// <summary>
        /// Адрес сервиса и относительный путь (с запросом) через один '/'.
        /// </summary>
        public static Uri Combine(string baseAddress, string relative) =>
            new Uri(baseAddress.TrimEnd('/') + "/" + relative.TrimStart('/'));
    }
}
