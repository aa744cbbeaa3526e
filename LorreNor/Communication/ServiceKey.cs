using System;

namespace LorreNor.Communication
{
    /// <summary>
    /// Описывает значение ключа сервиса для словаря <see cref="ServiceProvider"/>.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal readonly struct ServiceKey : IEquatable<ServiceKey>
    {
        private readonly string serviceAddressPart;

        /// <summary>
        /// Создает мета-ключ сервиса из его свойства <see cref="RemotableServiceInfo.ServiceAddressPart"/>
        /// </summary>
        /// <param name="serviceAddressPart"></param>
        public ServiceKey(string serviceAddressPart)
        {
            this.serviceAddressPart = serviceAddressPart;
        }

        /// <summary>
        /// Получает свойство <see cref="RemotableServiceInfo.ServiceAddressPart"/> на уровне ключа.
        /// </summary>
        public string ServiceAddressPart => serviceAddressPart;

        /// <summary>
        /// Определяет равенство текущего экземпляра и указанного в виде аргумента <paramref name="other"/>
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ServiceKey other)
        {
            // Keys are compared without regard to case, so "Svc" and "svc" count as the same
            // service. Two null parts are equal.
            return string.Equals(serviceAddressPart, other.serviceAddressPart, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Определяет равенство текущего экземпляра и указанного в виде аргумента <paramref name="obj"/>
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return obj is ServiceKey key && Equals(key);
        }

        /// <summary>
        /// Возвращает значение хэш-кода.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash uses the same case-insensitive comparer as Equals, which keeps equal keys
            // in the same hash bucket. A null part contributes 0.
            return HashCode.Combine(serviceAddressPart != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(serviceAddressPart) : 0);
        }

        public static bool operator ==(ServiceKey left, ServiceKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ServiceKey left, ServiceKey right)
        {
            return !left.Equals(right);
        }
    }
}
