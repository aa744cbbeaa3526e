/*
 * A policy that reports only whether it is enabled.
 */
using LorreNor.Shared;

namespace LorreNor.Templates.TemplateEngine.Policies
{
    public interface IOptionPolicy : IPolicy
    {
        bool Enabled { get; }
    }
}
