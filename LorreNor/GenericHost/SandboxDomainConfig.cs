using System;

namespace LorreNor.GenericHost
{
    /// <summary>
    /// Настройки домена песочницы: имя домена (по нему строится маршрутизация вызовов) и адрес домена
    /// (по совпадению адресов окружение разрешает доступ к сервисам вызывающего).
    /// </summary>
    [Serializable]
    public sealed class SandboxDomainConfig
    {
        public SandboxDomainConfig(string domainName, string domainAddress)
        {
            this.DomainName = domainName;
            this.DomainAddress = domainAddress;
        }

        public string DomainName { get; }

        public string DomainAddress { get; }

        public override string ToString() => this.DomainName + " [" + this.DomainAddress + "]";
    }
}
