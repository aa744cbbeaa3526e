/*
 * Declares an empty public class with only a parameterless constructor.
 */
using System.Collections.Concurrent;

namespace LorreNor
{
    public class Exclusion
    {
        public Exclusion()
        {
        }
    }
}
