namespace LorreNor.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Информация о приложении.
    /// </summary>
    [Serializable]
    internal sealed class ApplicationInfo
    {
        /// <summary>
        /// Keys are compared ignoring case, so "ClusterRole" and "clusterrole" are the same
        /// property; a later duplicate differing only by case overwrites the earlier one.
        /// </summary>
        private readonly Dictionary<string, string> properties;

        private ApplicationInfo()
        {
            this.properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Создает информацию о приложении на основе свойств.
        /// </summary>
        /// <param name="newProperties">Структура параметров и их значений, хранящая информацию о приложении.</param>
        /// <returns>Информация о приложении.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Реализация паттерна создания.")]
        public static ApplicationInfo Create(IEnumerable<KeyValuePair<string, string>> newProperties)
        {
            // A null sequence is rejected up front; an empty one is allowed and yields an instance
            // where every lookup falls back to its default.
            if (newProperties == null)
            {
                throw new ArgumentNullException("newProperties");
            }

            var retVal = new ApplicationInfo();

            foreach (var item in newProperties)
            {
                // Assignment by indexer, not Add, so repeated keys do not throw: the last value
                // for a key wins.
                retVal.properties[item.Key] = item.Value;
            }

            return retVal;
        }

        /// <summary>
        /// Gets роль приложения (в терминах кластера).
        /// </summary>
        /// <value>Роль приложения.</value>
        public string RoleName
        {
            get
            {
                string retVal;
                // "ClusterRole" takes precedence; the two older keys are consulted only when it is
                // absent, and null is returned if none is present.
                if (properties.TryGetValue("ClusterRole", out retVal))
                {
                    return retVal;
                }

                string obsoleteRoleName;
                if (properties.TryGetValue("DeploymentRoleName", out obsoleteRoleName))
                {
                    return obsoleteRoleName;
                }

                string deprecatedRoleName;
                if (properties.TryGetValue("RoleName", out deprecatedRoleName))
                {
                    return deprecatedRoleName;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets DeploymentRoleName.
        /// </summary>
        /// <value>Роль приложения (в терминах кластера).</value>
        public string DeploymentRoleName
        {
            get
            {
                string obsoleteRoleName;
                // Same three keys as RoleName but in a different order: "DeploymentRoleName" wins
                // here, so the two properties can differ when both keys are set.
                if (properties.TryGetValue("DeploymentRoleName", out obsoleteRoleName))
                {
                    return obsoleteRoleName;
                }

                string retVal;
                if (properties.TryGetValue("ClusterRole", out retVal))
                {
                    return retVal;
                }

                string deprecatedRoleName;
                if (properties.TryGetValue("RoleName", out deprecatedRoleName))
                {
                    return deprecatedRoleName;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets версия роли приложения.
        /// </summary>
        /// <value>Версия роли приложения.</value>
        public string RoleVersion
        {
            get
            {
                string retVal;
                // "DeploymentRoleVersion" is preferred over "RoleVersion"; null when neither is
                // present.
                if (properties.TryGetValue("DeploymentRoleVersion", out retVal))
                {
                    return retVal;
                }

                string obsoleteRoleVersion;
                if (properties.TryGetValue("RoleVersion", out obsoleteRoleVersion))
                {
                    return obsoleteRoleVersion;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets имя приложения.
        /// </summary>
        /// <value>Системное имя приложения Cистемы.</value>
        public string AppName
        {
            get
            {
                string retVal;
                if (properties.TryGetValue("AppInfoName", out retVal))
                {
                    return retVal;
                }

                // Without "AppInfoName" the name comes from the current hosting's default system
                // name, so this getter depends on the hosting being available.
                return IniasApplication.DefaultSystemName;
            }
        }

        /// <summary>
        /// Gets версия приложения.
        /// </summary>
        /// <value>версия приложения.</value>
        public string AppVersion
        {
            get
            {
                string retVal;
                if (properties.TryGetValue("AppInfoVersion", out retVal))
                {
                    return retVal;
                }

                // Without "AppInfoVersion" a fixed four-part zero version is returned rather than
                // null.
                return "0.0.0.0";
            }
        }

        /// <summary>
        /// Gets имя хоста.
        /// </summary>
        /// <value>Имя хоста.</value>
        public string HostName
        {
            get
            {
                // Asked of DNS on every call; unlike GetHostName below, any failure here
                // propagates.
                return System.Net.Dns.GetHostName();
            }
        }

        /// <summary>
        /// Представляет объект в виде структуры.
        /// </summary>
        /// <returns>Структура параметров и их значений, храняющаяя информацию о приложении.</returns>
        public Dictionary<string, string> ToDictionary()
        {
            // Returns a new dictionary so callers cannot modify the stored properties; the copy
            // uses the default comparer, so its keys are case-sensitive.
            return new Dictionary<string, string>(properties);
        }

        /// <summary>
        /// Получить имя хоста (DNS или NetBios).
        /// </summary>
        /// <returns>Возвращает имя хоста.</returns>
        public static string GetHostName()
        {
            string hostName;
            try
            {
                // Resolving the local host's entry gives the DNS name; if resolution throws for
                // any reason the machine name is used instead, so this method does not throw on
                // lookup failure.
                hostName = System.Net.Dns.GetHostEntry(string.Empty).HostName;
            }
            catch (Exception)
            {
                hostName = System.Environment.MachineName;
            }

            return hostName;
        }

        /// <summary>
        /// ПОЛУЧИТЬ значение, если оно доступно, для указанного имени.
        /// </summary>
        /// <param name="name">Имя.</param>
        /// <param name="value">Значение, полученное для указанного имени.</param>
        /// <returns>Истина, значение получено.</returns>
        public bool TryGetValue(string name, out string value)
        {
            return properties.TryGetValue(name, out value);
        }
    }
}
