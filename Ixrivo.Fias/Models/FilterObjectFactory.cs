/*
 * Each call returns a new, empty filter object, exposed only through its interface.
 */
using Ixrivo.Fias.Contract.Spas;

namespace Ixrivo.Fias.Models
{
    internal class FilterObjectFactory : IFilterObjectFactory
    {
        public IFilterObject Create()
        {
            return new FilterObject();
        }
    }
}
