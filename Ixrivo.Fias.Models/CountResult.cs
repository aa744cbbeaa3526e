/*
 * Carries one 64-bit count, which stays zero until it is assigned.
 */
using System;

namespace Ixrivo.Fias.Models
{
    public class CountResult
    {
        public Int64 count { get; set; }
        public CountResult()
        {
            
        }
    }
}
