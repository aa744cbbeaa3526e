/*
 * Carries one 64-bit identifier, which is zero unless the constructor is given a value.
 */
using System;

namespace Ixrivo.Fias.Models
{
    public class IdResult
    {
        public Int64 id { get; set; }

        public IdResult()
        {
            
        }
        public IdResult(long value)
        {
            id = value;
        }

    }
}
