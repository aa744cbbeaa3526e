/*
 * Closed set of two async modes, UserInterface and Background, compared by reference because the
 * private constructor prevents outside instances.
 */
namespace LorreNor.GenericPlatform
{
    public sealed class GenericCommandAsyncMode
    {
        public static readonly GenericCommandAsyncMode UserInterface = new GenericCommandAsyncMode();
        public static readonly GenericCommandAsyncMode Background = new GenericCommandAsyncMode();

        private GenericCommandAsyncMode()
        { }
    }
}
