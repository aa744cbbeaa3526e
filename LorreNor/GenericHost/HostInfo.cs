using System;
using System.Collections.Generic;

namespace LorreNor.GenericHost
{
    /// <summary>
    /// Сведения о хосте: идентификатор, роль, исполняемая роль, межпроцессный идентификатор и произвольные атрибуты.
    /// </summary>
    [Serializable]
    public sealed class HostInfo
    {
        private readonly Dictionary<string, object> attributes = new Dictionary<string, object>(StringComparer.Ordinal);

        public HostInfo(Guid hostId, string roleName, string performCapacity)
        {
            this.HostId = hostId;
            this.RoleName = roleName;
            this.PerformCapacity = performCapacity;
        }

        public Guid HostId { get; }

        public string RoleName { get; }

        /// <summary>
        /// Исполняемая роль хоста (назначается один раз, см. <see cref="IHostInfoService.InitiatePerformCapacity"/>).
        /// </summary>
        public string PerformCapacity { get; set; }

        /// <summary>
        /// Межпроцессный идентификатор хоста (например, "Client-0").
        /// </summary>
        public string InterProcessId { get; private set; }

        /// <summary>
        /// Межпроцессный индекс хоста.
        /// </summary>
        public int InterProcessIndex { get; private set; }

        public void SetInterProcessInfo(string interProcessId, int interProcessIndex)
        {
            this.InterProcessId = interProcessId;
            this.InterProcessIndex = interProcessIndex;
        }

        /// <summary>
        /// Задает (заменяет) атрибут хоста.
        /// </summary>
        public void SetAttribute(string name, object value)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            lock (this.attributes)
            {
                this.attributes[name] = value;
            }
        }

        public override string ToString() => $"ID=[{this.HostId}] ROLE=[{this.RoleName}] IPID=[{this.InterProcessId}]";
    }
}
