using System;

namespace LorreNor.Cache
{
    /// <summary>
    /// Ключ элемента кэша: регион и ключ в регионе; срок жизни элемента задается вместе с ключом.
    /// </summary>
    [Serializable]
    public sealed class CacheKey : IEquatable<CacheKey>
    {
        public CacheKey(string region, string key, TimeSpan timeToLive)
        {
            if (string.IsNullOrEmpty(key)) throw new ArgumentNullException(nameof(key));
            this.Region = region ?? string.Empty;
            this.Key = key;
            this.TimeToLive = timeToLive;
        }

        public string Region { get; }

        public string Key { get; }

        /// <summary>
        /// Срок жизни элемента в кэше.
        /// </summary>
        public TimeSpan TimeToLive { get; }

        public bool Equals(CacheKey other)
            => other != null && string.Equals(this.Region, other.Region, StringComparison.Ordinal) && string.Equals(this.Key, other.Key, StringComparison.Ordinal);

        public override bool Equals(object obj) => this.Equals(obj as CacheKey);

        public override int GetHashCode() => StringComparer.Ordinal.GetHashCode(this.Region) * 31 + StringComparer.Ordinal.GetHashCode(this.Key);

        /// <summary>
        /// Ключ поставщика кэша: "регион:ключ".
        /// </summary>
        public override string ToString() => this.Region.Length == 0 ? this.Key : this.Region + ":" + this.Key;
    }
}
