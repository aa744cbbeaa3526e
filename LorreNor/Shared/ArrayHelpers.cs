/*
 * Caches one shared zero-length array per element type for reuse.
 */
namespace LorreNor.Shared
{
    internal static class ArrayHelpers<TType>
    {
        public static readonly TType[] Empty = new TType[0];
    }
}
