/*
 * Holds wire FiasType values under the types field, converting IFiasType sequences eagerly on
 * construction and back lazily on request.
 */
using Ixrivo.Fias.Contract.Spas;
using System.Collections.Generic;
using System.Linq;

namespace Ixrivo.Fias.Models
{
    public class FiasTypesResult
    {
        public FiasType[] types { get; set; }

        public FiasTypesResult()
        {
            // Starting with an empty array makes GetInterface return an empty sequence instead of
            // throwing.
            types = new FiasType[] { };
        }

        public FiasTypesResult(IEnumerable<IFiasType> source)
        {
            // A null source throws ArgumentNullException from Select.
            types = source.Select(s => s.GetImplementation()).ToArray();
        }

        public IEnumerable<IFiasType> GetInterface()
        {
            return types.Select(s => s.GetInterface());
        }
    }
}
