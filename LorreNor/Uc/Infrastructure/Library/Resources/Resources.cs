/*
 * Gives typed access to the shell's notification strings for host requests. The ResourceManager is
 * created on first use over the named embedded resource in this class's assembly. Each property
 * looks up its key for Culture at every call.
 */
namespace LorreNor.Uc.Infrastructure.Library.Resources
{
    /// <summary>
    /// Строки оповещений оболочки о запросах хоста (смена конфигурации, версии, потеря единого входа).
    /// Читаются из ресурса "LorreNor.Uc.Infrastructure.Library.Resources.Resources" (Resources.resx рядом).
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Cached manager, created by the first read of ResourceManager and reused afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("LorreNor.Uc.Infrastructure.Library.Resources.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Culture for every lookup. When it is null, lookups follow the current thread's UI
        /// culture; a new value applies to the next property read, since no string is cached here.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property returns null when its key is missing from the resources.
        /// </summary>
        internal static string ApplicationVersionChangedDescription => ResourceManager.GetString("ApplicationVersionChangedDescription", Culture);

        internal static string ApplicationVersionChangedComment => ResourceManager.GetString("ApplicationVersionChangedComment", Culture);

        internal static string ConfigurationChangedDescription => ResourceManager.GetString("ConfigurationChangedDescription", Culture);

        internal static string ConfigurationChangedComment => ResourceManager.GetString("ConfigurationChangedComment", Culture);

        internal static string ExceptionalSituation => ResourceManager.GetString("ExceptionalSituation", Culture);

        internal static string InvalidVersionComment => ResourceManager.GetString("InvalidVersionComment", Culture);

        internal static string SsoFailed => ResourceManager.GetString("SsoFailed", Culture);

        internal static string SsoFailedComment => ResourceManager.GetString("SsoFailedComment", Culture);

        internal static string SubsystemShutdown => ResourceManager.GetString("SubsystemShutdown", Culture);

        internal static string CloseUCP => ResourceManager.GetString("CloseUCP", Culture);
    }
}
