using System;

namespace LorreNor.ProcessFlow.Serialization
{
    /// <summary>
    /// Версия в сериализационном представлении: хранится строкой.
    /// </summary>
    [Serializable]
    public sealed class VersionString
    {
        private readonly string value;

        public VersionString(Version version)
        {
            if (version == null) throw new ArgumentNullException("version");
            value = version.ToString();
        }

        /// <summary>
        /// Версия, восстановленная из строки.
        /// </summary>
        public Version Value
        {
            get { return Version.Parse(value); }
        }
    }
}
