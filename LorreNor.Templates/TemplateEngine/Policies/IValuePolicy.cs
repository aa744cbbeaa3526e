/*
 * A policy carrying one covariant value of type T.
 */
using LorreNor.Shared;

namespace LorreNor.Templates.TemplateEngine.Policies
{
    public interface IValuePolicy<out T> : IPolicy
    {
        T PolicyValue { get; }
    }
}
