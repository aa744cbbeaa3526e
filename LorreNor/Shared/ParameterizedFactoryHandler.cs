/*
 * Factory delegates producing an object from one data argument, untyped and typed.
 */
namespace LorreNor.Shared
{
    public delegate object ParameterizedFactoryHandler(object data);

    public delegate T ParameterizedFactoryHandler<T, TData>(TData data);
}
