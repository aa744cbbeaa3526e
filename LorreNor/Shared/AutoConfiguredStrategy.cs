/*
 * Keeps a strategy's extra configuration in one dictionary. The inherited GetValue and
 * TryGetValue<T> read that dictionary through the TryGetValue override here. Attribute values are
 * stored as strings and element values as parsed XElement objects.
 */
namespace LorreNor.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;

    /// <summary>Стратегия над у которой критерии стратегии задаются автоматически через методы интерфейса.</summary>
    /// <seealso cref="LorreNor.Shared.ConfiguredStrategy" />
    public class AutoConfiguredStrategy : ConfiguredStrategy
    {
        private readonly IDictionary<string, object> data;

        public AutoConfiguredStrategy(IStrategy strategy)
            : base(strategy)
        {
            this.data = new Dictionary<string, object>(2);
        }

        public override bool TryGetValue(string key, out object value) => this.data.TryGetValue(key, out value);

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a key already stored by an earlier call to
        /// this method or to SetElements, and pairs added before the duplicate stay stored.
        /// </summary>
        public override void SetAttributes(IDictionary<string, string> pAdvancedAttributes)
        {
            if (pAdvancedAttributes == null)
                throw new ArgumentNullException("pAdvancedAttributes");

            foreach (KeyValuePair<string, string> pair in pAdvancedAttributes)
                this.data.Add(pair.Key, pair.Value);
        }

        public override void SetElements(IDictionary<string, string> pAdvancedElements)
        {
            if (pAdvancedElements == null)
                throw new ArgumentNullException("pAdvancedElements");

            foreach (KeyValuePair<string, string> pair in pAdvancedElements)
            {
                // XElement.Parse throws on text that is not a single well-formed XML element, and
                // pairs already added stay in the dictionary.
                this.data.Add(pair.Key, XElement.Parse(pair.Value));
            }
        }

        public override IEnumerable<KeyValuePair<string, object>> GetParameters() => this.data;
    }
}
