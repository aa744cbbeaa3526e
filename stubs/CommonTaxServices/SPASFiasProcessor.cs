// Stands in for CommonTaxServices.Classifiers.FIAS: the client of the tax service's SPAS/FIAS address
// classifier. No such service is reachable here; this processor does the part the importer needs offline:
// it turns the parts of an address (region code, district, city, settlement, street, house, flat,
// postcode) into the one-line address text the forms show.
using System.Collections.Generic;
using System.Linq;

namespace CommonTaxServices.Classifiers.FIAS
{
    public interface IFiasProcessor2
    {
        /// <summary>One-line address from its named parts, in postal order; empty parts are skipped.</summary>
        string FormatAddress(IDictionary<string, string> parts);
    }

    public class SPASFiasProcessor : IFiasProcessor2
    {
        static readonly string[] order = { "Индекс", "КодРегион", "Район", "Город", "НаселПункт", "Улица", "Дом", "Корпус", "Кварт" };
        static readonly Dictionary<string, string> prefix = new Dictionary<string, string>
        {
            { "КодРегион", "регион " }, { "Дом", "д. " }, { "Корпус", "корп. " }, { "Кварт", "кв. " }
        };

        public SPASFiasProcessor(string url, object credentials)
        {
        }

        public string FormatAddress(IDictionary<string, string> parts)
        {
            return string.Join(", ", order.Where(k => parts.ContainsKey(k) && !string.IsNullOrWhiteSpace(parts[k]))
                .Select(k => (prefix.ContainsKey(k) ? prefix[k] : "") + parts[k].Trim()));
        }
    }
}
