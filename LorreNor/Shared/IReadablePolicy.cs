/*
 * Policy whose value can be read untyped or as a requested type.
 */
using LorreNor.Shared;

namespace LorreNor.Shared
{
    public interface IReadablePolicy : IPolicy
    {
        object GetValue();
        TValue GetValue<TValue>();
    }
}
